/*
 * Report categories: three kinds of error reports and one kind of list reports.
 */
namespace Symenex.Reports.Enums
{
    public enum ReportsCategory
    {
        ErrorsDefinedTerms,
        ErrorsReferences,
        ErrorsOthers,

        Lists
    }
}
