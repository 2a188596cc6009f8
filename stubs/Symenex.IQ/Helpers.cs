/*
 * Stand-in for the host add-in's Symenex.Helpers.Reports: the prefix of every report's file name.
 */
namespace Symenex.Helpers
{
    public static class Reports
    {
        public const string REPORT_NAME_PREFIX = "Symenex ";
    }
}
