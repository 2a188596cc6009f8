/*
 * Page orientation choices for generated reports, Portrait or Landscape.
 */
namespace Symenex.Reports.Enums
{
    public enum ReportOrientation
    {
        Portrait,
        Landscape
    }
}
