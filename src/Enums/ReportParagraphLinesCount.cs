/*
 * Report setting choosing one or two lines per paragraph.
 */
namespace Symenex.Reports.Enums
{
    public enum ReportParagraphLinesCount
    {
        OneLine,
        TwoLines
    }
}
