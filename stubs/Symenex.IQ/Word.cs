/*
 * Plain stand-in for Word's interop types (Word itself is not rebuilt): only what Symenex.Reports
 * reads or calls. Application.Path is the folder of this assembly, where the Winword stand-in is
 * built beside it.
 */
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public string Path { get; set; } = System.IO.Path.GetDirectoryName(new System.Uri(typeof(Application).Assembly.CodeBase).LocalPath);

        public void ScreenRefresh()
        {
        }
    }

    public class Document
    {
        public string Name { get; set; }

        public Window ActiveWindow { get; } = new Window();

        public TablesOfContents TablesOfContents { get; } = new TablesOfContents();

        public Application Application { get; set; }
    }

    public class Window
    {
        public string Caption { get; set; }
    }

    public class TablesOfContents
    {
        public TableOfContents this[int index] => new TableOfContents();
    }

    public class TableOfContents
    {
        public void Update()
        {
        }
    }
}
