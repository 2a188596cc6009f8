/*
 * Turns analysis results held in a shared dictionary into Word reports. CreateReport asks the
 * extension for the page information of each result's paragraph and copies page, relative page and
 * section onto the result groups. It then serializes the groups of each selected data type as XML
 * fragments into a numbered temporary subdirectory and launches a separate print executable with
 * arguments describing those parts. The static GenerateReport overloads apply an XSLT to an XML
 * source, save the output as a .docx in the temporary IQ directory, open it in Word and later
 * update its first table of contents. Other static helpers wrap report data, read a transform's
 * report source, build file-based menu items and resolve paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Xsl;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Markup;

using Symenex.Helpers;
using Microsoft.Windows.Documents;
using Symenex.IQ.Extensions;
using Microsoft.Office.Interop.Word;
using Symenex.IQ.Build;


namespace Symenex.Reports
{
  /// <summary>
  /// Each instance serves one report, but the result dictionary is shared with the other instances
  /// built from the same fetch, and the page fields of its groups are changed in place.
  /// </summary>
  public class Reports
  {
    private Dictionary<string, DataResultDated> _dictionaryResult = null;
    private ExtensionWord _exstensionWord = null;
    private Microsoft.Office.Interop.Word.Application _applicationWord = null;
    private Document _wordDocument = null;
    private List<string> _dataType = new List<string>();
    public static string REPORT_EXTENSION = ".docx";
    public static string PART_OF_REPORT_EXTENSION_XML = ".xml";
    public static string TMP_SUBDIRECTORY_NAME = "IQ";
    /// <summary>
    /// A process-wide counter, raised once per CreateReport call. It names the temporary subfolder
    /// (IQ\1, IQ\2, ...) that keeps each report's parts apart, and it is the first argument passed
    /// to the print process.
    /// </summary>
    private static int subdirectory = 0;
    /// <summary>
    /// GenerateReport shortens the report name one character at a time until the whole target path
    /// is no longer than this.
    /// </summary>
    public static int MAX_PATH_LENGTH = 250;

    public Reports(ExtensionWord exstensionWord, Dictionary<string, DataResultDated> dictionaryResult, List<string> dataType)
    {
      #region assign paramneters out of the exstensionWord
      _dictionaryResult = dictionaryResult;
      _exstensionWord = exstensionWord;
      // Both casts throw InvalidCastException if the extension exposes objects of other types.
      _applicationWord = (Microsoft.Office.Interop.Word.Application)_exstensionWord.Word;
      _wordDocument = (Document)_exstensionWord.Document;
      _dataType = dataType;
      #endregion assign paramneters out of the exstensionWord
    }

    /// <summary>
    /// requests the page information of the results, writes the results as xml parts into a temporary directory
    /// and starts the print application on them
    /// </summary>
    /// <param name="reportType"></param>
    /// <param name="parameters"></param>
    /// <param name="dispatcher"></param>
    public void CreateReport(string reportType, ReportParameter[] parameters, Dispatcher dispatcher)
    {
      // Raised before any work, so even a call that later fails uses up its number.
      subdirectory++;
      try
      {
        #region page handling
        // One page-request round per requested data type. When the type is "All",
        // CreatePageRequest gathers the results of every data type.
        for (int dataTypeIndex = 0; dataTypeIndex < _dataType.Count; dataTypeIndex++)
        {
          Dictionary<string, MSWordInfoRequest> dictionaryPageRequest = CreatePageRequest(_dictionaryResult, _dataType[dataTypeIndex]);
          // The extension's action handler receives the request as a PageInfo operation. If it
          // sets Data, that object replaces the request dictionary for the update that follows.
          using (IQEventArgs eventArgs = new IQEventArgs("", eDocumentObject.Document, eDocumentOperation.PageInfo, null, dictionaryPageRequest, dispatcher))
          {
            _exstensionWord._documentIQ_IQActionRequest(_exstensionWord, eventArgs);
            if (eventArgs.Data != null)
            {
              dictionaryPageRequest = eventArgs.Data as Dictionary<string, MSWordInfoRequest>;
            }
          }
          // Walks the results of every data type, not only the current one, but only groups whose
          // paragraph id was requested are changed.
          UpdatePageResults(dictionaryPageRequest, _dictionaryResult);
          if (dictionaryPageRequest != null)
          {
            dictionaryPageRequest.Clear();
          }
        }
        #endregion page handling

        #region write report parts
        StringBuilder stringBuilderDataTypes = new StringBuilder();
        using (Dictionary<string, DataResultDated>.Enumerator enumerator = _dictionaryResult.GetEnumerator())
        {
          int partIndex = 0;
          while (enumerator.MoveNext())
          {
            // A data type is written when its key was requested or when "All" is the single
            // requested entry. Unlike the page step, "All" next to other entries does not match
            // here.
            if (_dataType.Contains(enumerator.Current.Key) || (_dataType.Count == 1 && _dataType[0] == "All"))
            {
              // Forces a full collection, waits for finalizers, then collects again, so objects
              // released by finalizers are reclaimed too before the next data type is serialized.
              GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
              GC.WaitForPendingFinalizers();
              GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);

              StringBuilder stringBuilderPart = null;
              DataContractSerializer serializer = null;
              string partDirectory = Path.Combine(Path.Combine(Path.GetTempPath(), TMP_SUBDIRECTORY_NAME), subdirectory.ToString());
              if (!Directory.Exists(partDirectory))
              {
                Directory.CreateDirectory(partDirectory);
              }

              DataResult dataResult = enumerator.Current.Value.DataResultData;
              // Each written data type adds "Type"#"Header"| to the list, in write order. For
              // types A and B with headers HA and HB, the list becomes "A"#"HA"|"B"#"HB"|, and it
              // is passed as the last argument to the print process.
              stringBuilderDataTypes.Append(string.Format("\"{0}\"", dataResult.DataType));
              stringBuilderDataTypes.Append("#");
              stringBuilderDataTypes.Append(string.Format("\"{0}\"", dataResult.Header));
              List<GroupWordsIQ> sortedResults = dataResult.GetSortedResults();
              stringBuilderDataTypes.Append("|");

              // The index is zero-padded to four digits, so index 2 of type Terms gives
              // 0002Terms.xml, and the file names sort in write order.
              string partFilePath = Path.Combine(partDirectory, partIndex.ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(4, '0') + dataResult.DataType + PART_OF_REPORT_EXTENSION_XML);
              // A data type with no results still gets a file holding one empty line, so every
              // entry in the type list has a part file. An existing file is left as it is.
              if (sortedResults.Count == 0)
              {
                if (!File.Exists(partFilePath))
                {
                  using (StreamWriter writer = File.CreateText(partFilePath))
                  {
                    writer.WriteLine(string.Empty);
                  }
                }
              }
              else
              {
                // Each group is serialized on its own into the same builder, which is emptied
                // after every group.
                foreach (GroupWordsIQ groupWordsIQ in sortedResults)
                {
                  if (stringBuilderPart == null)
                  {
                    stringBuilderPart = new StringBuilder();
                  }
                  using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilderPart))
                  {
                    // The serializer is created from the first group's runtime type and reused for
                    // the rest of this data type.
                    if (serializer == null)
                    {
                      serializer = new DataContractSerializer(groupWordsIQ.GetType());
                    }
                    serializer.WriteObject(xmlWriter, groupWordsIQ);
                  }
                  // Removes the declaration that XmlWriter writes when the target is a
                  // StringBuilder.
                  stringBuilderPart.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                  stringBuilderPart.Replace(" xmlns=\"http://schemas.datacontract.org/2004/07/System.Collections.Generic\"", string.Empty);
                  stringBuilderPart.Replace(" xmlns:d2p1=\"http://schemas.datacontract.org/2004/07/Symenex.IQ.Build\"", string.Empty);
                  stringBuilderPart.Replace(" xmlns:d3p1=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\"", string.Empty);
                  // The order matters here. Existing d2p1: prefixes are stripped before d3p1 is
                  // renamed to d2p1, and bare Key and Value tags get their d2p1: prefix only after
                  // that. If the stripping ran later, it would remove the prefixes added below.
                  stringBuilderPart.Replace("d2p1:", string.Empty);
                  stringBuilderPart.Replace("d3p1", "d2p1");
                  stringBuilderPart.Replace("<KeyValuePairOfGroupWordsIQGroupWordsIQ", "<d2p1:KeyValueOfGroupWordsIQGroupWordsIQ");
                  stringBuilderPart.Replace("</KeyValuePairOfGroupWordsIQGroupWordsIQ", "</d2p1:KeyValueOfGroupWordsIQGroupWordsIQ");
                  // The root GroupWordsIQ start tag, together with its namespace declarations,
                  // becomes a key-value wrapper followed by its Value element. The fragment then
                  // reads like one dictionary entry.
                  stringBuilderPart.Replace("<GroupWordsIQ xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://schemas.datacontract.org/2004/07/Symenex.IQ.Build\">", "<d2p1:KeyValueOfGroupWordsIQGroupWordsIQi631JqUg><d2p1:Value>");
                  string closingTag = "</GroupWordsIQ>";
                  // The replacement is limited to the last closingTag.Length characters, so only
                  // the root element's closing tag is rewritten.
                  stringBuilderPart.Replace(closingTag, "</d2p1:Value></d2p1:KeyValueOfGroupWordsIQGroupWordsIQi631JqUg>", stringBuilderPart.Length - closingTag.Length, closingTag.Length);
                  stringBuilderPart.Replace("<Key>", "<d2p1:Key>");
                  stringBuilderPart.Replace("</Key>", "</d2p1:Key>");
                  stringBuilderPart.Replace("<Value>", "<d2p1:Value>");
                  stringBuilderPart.Replace("</Value>", "</d2p1:Value>");
                  stringBuilderPart.Replace("<KeyValueOfGroupWordsIQGroupWordsIQi631JqUg>", "<d2p1:KeyValueOfGroupWordsIQGroupWordsIQi631JqUg>");
                  stringBuilderPart.Replace("</KeyValueOfGroupWordsIQGroupWordsIQi631JqUg>", "</d2p1:KeyValueOfGroupWordsIQGroupWordsIQi631JqUg>");
                  // Children elements lose their Arrays namespace declarations, whichever prefix
                  // the serializer chose.
                  stringBuilderPart.Replace("<Children xmlns:d2p1=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\"", "<Children");
                  stringBuilderPart.Replace("<Children xmlns:d4p1=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\"", "<Children");

                  // The first group creates the file and later groups are appended, one fragment
                  // per line. The part file is therefore a sequence of fragments without a single
                  // root element.
                  if (stringBuilderPart.Length > 0)
                  {
                    if (!File.Exists(partFilePath))
                    {
                      using (StreamWriter writer = File.CreateText(partFilePath))
                      {
                        writer.WriteLine(stringBuilderPart.ToString());
                      }
                    }
                    else
                    {
                      using (StreamWriter writer = File.AppendText(partFilePath))
                      {
                        writer.WriteLine(stringBuilderPart.ToString());
                      }
                    }
                  }
                  stringBuilderPart.Clear();
                }
              }
              // Counts only data types that were written, so the part numbers have no gaps.
              partIndex++;
            }
          }
        }
        #endregion write report parts

        #region start print application
        // CodeBase is a file URI, and LocalPath turns it back into a file system path.
        Uri uriAssemblyDirectory = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        string assemblyDirectory = Path.GetDirectoryName(uriAssemblyDirectory.LocalPath);
        StringBuilder stringBuilderArguments = new StringBuilder();
        // The arguments are, in order: counter, "0000", the quoted document file name, the quoted
        // report type, the quoted Winword.exe path, the parameters, and the data type list. For
        // example: 3 0000 "Doc.docx" "Summary" "<Word path>\Winword.exe" Lang#"en"| "A"#"HA"|
        stringBuilderArguments.Append(subdirectory);
        stringBuilderArguments.Append(" ");
        stringBuilderArguments.Append("0000");
        stringBuilderArguments.Append(" ");
        stringBuilderArguments.Append(string.Format("\"{0}\"", Path.GetFileName(GetDocumentName(_wordDocument))));
        stringBuilderArguments.Append(" ");
        stringBuilderArguments.Append(string.Format("\"{0}\"", reportType));
        stringBuilderArguments.Append(" ");
        stringBuilderArguments.Append(string.Format("\"{0}\"", Path.Combine(_applicationWord.Path, "Winword.exe")));
        stringBuilderArguments.Append(" ");
        // Each parameter is written as name#"value"| with the value quoted and the name unquoted.
        // When there are no parameters, a lone | keeps the argument positions fixed.
        if (parameters.Length > 0)
        {
          foreach (ReportParameter parameter in parameters)
          {
            stringBuilderArguments.Append(parameter.ParameterName + "#" + string.Format("\"{0}\"", parameter.ParameterValue) + "|");
          }
        }
        else
        {
          stringBuilderArguments.Append("|");
        }
        stringBuilderArguments.Append(" ");
        stringBuilderArguments.Append(stringBuilderDataTypes);

        string printApplicationPath = Path.Combine(assemblyDirectory, "Symenex.Reports.Print.exe");
        ProcessStartInfo startInfo = new ProcessStartInfo(printApplicationPath, stringBuilderArguments.ToString())
        {
          CreateNoWindow = true,
          UseShellExecute = false
        };
        // Disposing the Process object does not end the child process, and CreateReport does not
        // wait for it to finish.
        using (Process process = new Process())
        {
          process.StartInfo = startInfo;
          process.Start();
        }
        #endregion start print application
      }
      catch (Exception exception)
      {
        // The full exception text is shown and not rethrown, so ReportRunner goes on with the next
        // report.
        System.Windows.Forms.MessageBox.Show(exception.ToString());
      }
    }

    private static byte[] GetBytes(string str)
    {
      // Copies the string's UTF-16 code units as raw bytes, two per character, in machine byte
      // order, with no encoding step.
      byte[] bytes = new byte[str.Length * 2];
      Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
      return bytes;
    }

    /// <summary>
    /// Reuses the first child node of an existing document as the root, or creates a Reports
    /// element. It appends a Report element with a fileName attribute. A Detail child with a type
    /// attribute is added only when the data is non-empty. Repeated calls on the same document
    /// therefore collect one Report per call under that root.
    /// </summary>
    public static XmlDocument WrapReportData(
      XmlDocument xmlDocument,
      string stringReportData,
      string stringFileName,
      string stringReportType,
      eAssignType AssignType)
    {
      if (xmlDocument == null)
      {
        xmlDocument = new XmlDocument();
      }
      XmlNode nodeReports = null;
      if (xmlDocument.ChildNodes != null && xmlDocument.ChildNodes.Count > 0)
      {
        nodeReports = xmlDocument.ChildNodes[0];
      }
      else
      {
        nodeReports = xmlDocument.CreateElement("Reports");
        xmlDocument.AppendChild(nodeReports);
      }

      XmlNode nodeReport = xmlDocument.CreateElement("Report");
      nodeReports.AppendChild(nodeReport);

      XmlAttribute attributeFileName = xmlDocument.CreateAttribute("fileName");
      attributeFileName.Value = stringFileName;
      nodeReport.Attributes.Append(attributeFileName);

      XmlNode nodeDetail = xmlDocument.CreateElement("Detail");
      XmlAttribute attributeDetailType = xmlDocument.CreateAttribute("type");
      attributeDetailType.Value = stringReportType;
      nodeDetail.Attributes.Append(attributeDetailType);
      if (!string.IsNullOrEmpty(stringReportData))
      {
        switch (AssignType)
        {
          case eAssignType.InnerText:
            nodeDetail.InnerText = stringReportData;
            break;
          case eAssignType.InnerXml:
            // Throws XmlException if the data is not well-formed XML content.
            nodeDetail.InnerXml = stringReportData;
            break;
          // An unknown assign type still attaches Detail, but with no content.
          default:
            break;
        }
        nodeReport.AppendChild(nodeDetail);
      }
      return xmlDocument;
    }

    /// <summary>
    /// Runs the transform with an empty argument list. The overload it calls catches its own
    /// errors, so this catch only sees failures raised before that call.
    /// </summary>
    public static void GenerateReport(string reportType, string stringFileName, string stringApplicationPath, XmlDocument dataSource, string stringTransformFilePath)
    {
      try
      {
        XsltArgumentList argumentlist = new XsltArgumentList();
        GenerateReport(reportType, stringFileName, stringApplicationPath, dataSource, argumentlist, stringTransformFilePath);
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message);
      }
    }

    /// <summary>
    /// Compiles the stylesheet with embedded script and the document() function enabled, resolving
    /// includes with the current user's default credentials. The transform file name without its
    /// extension is passed on.
    /// </summary>
    public static void GenerateReport(string reportType, string stringFileName, string stringApplicationPath, XmlDocument  dataSource, XsltArgumentList argumentList, string stringTransformFilePath)
    {
      XsltSettings xsltSettings = new XsltSettings();
      xsltSettings.EnableScript = true;
      xsltSettings.EnableDocumentFunction = true;

      try
      {
        XslCompiledTransform transform = new XslCompiledTransform();

        if (!string.IsNullOrEmpty(stringTransformFilePath))
        {
          XmlUrlResolver resolver = new XmlUrlResolver();
          resolver.Credentials = System.Net.CredentialCache.DefaultCredentials;
          transform.Load(stringTransformFilePath, xsltSettings, resolver);
        }
        GenerateReport(reportType, stringFileName, stringApplicationPath, dataSource, argumentList, transform, Path.GetFileNameWithoutExtension(stringTransformFilePath));
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message);
      }
    }

    /// <summary>
    /// First removes older reports of the same type from the temporary IQ directory and picks a
    /// free file name of limited length. It then transforms the source, writes the output as a
    /// .docx package and opens it in Word. Finally it waits for CPU use to fall before starting the
    /// table-of-contents update.
    /// </summary>
    private static void GenerateReport(
      string reportType,
      string stringFileName,
      string stringApplicationPath,
      XmlDocument  dataSource,
      XsltArgumentList argumentList,
      XslCompiledTransform xslCompiledTransform,
      string stringTransformFileName)
    {
      try
      {
        string stringTargetDirectory = Path.Combine(Path.GetTempPath(), TMP_SUBDIRECTORY_NAME);
        if (!Directory.Exists(stringTargetDirectory))
        {
          Directory.CreateDirectory(stringTargetDirectory);
        }
        else
        {
          // Matches the report name prefix plus the report type plus any text, ending in .docx.
          // Delete failures are ignored: a report still open in Word stays, and the numbering
          // below avoids its name.
          string[] stringReports = Directory.GetFiles(stringTargetDirectory, Symenex.Helpers.Reports.REPORT_NAME_PREFIX + reportType + "*" + REPORT_EXTENSION);
          if (stringReports.Length > 0)
          {
            for (int reportsIndex = 0; reportsIndex < stringReports.Length; reportsIndex++)
            {
              try
              {
                File.Delete(stringReports[reportsIndex]);
              }
              catch
              {
                //if error? dont worry...
              }
            }
          }
        }
        // The name is the prefix, the report type, a space, and the document name without its
        // extension.
        string reportNamePrefix = Symenex.Helpers.Reports.REPORT_NAME_PREFIX + reportType + " " + System.IO.Path.GetFileNameWithoutExtension(stringFileName);
        int intReportNecessaryCounter = 1;
        string stringTargetFilePath = Path.Combine(stringTargetDirectory, reportNamePrefix + Reports.REPORT_EXTENSION);
        // If directory plus name comes to 260 characters, ten characters are dropped from the end
        // of the prefix to reach 250. If even an empty prefix cannot fit, Substring throws, and
        // the catch below reports it.
        while (stringTargetFilePath.Length > Reports.MAX_PATH_LENGTH)
        {
          reportNamePrefix = reportNamePrefix.Substring(0, reportNamePrefix.Length - 1);
          stringTargetFilePath = Path.Combine(stringTargetDirectory, reportNamePrefix + Reports.REPORT_EXTENSION);
        }
      
        // While the name is taken, the code tries Name(1).docx, Name(2).docx and so on. Each try
        // is shortened again because the suffix adds characters, and the shortened prefix is kept
        // for later tries.
        while (System.IO.File.Exists(stringTargetFilePath))
        {
          stringTargetFilePath = Path.Combine(stringTargetDirectory, reportNamePrefix + string.Format("({0})", intReportNecessaryCounter) + Reports.REPORT_EXTENSION);
          while (stringTargetFilePath.Length > Reports.MAX_PATH_LENGTH)
          {
            reportNamePrefix = reportNamePrefix.Substring(0, reportNamePrefix.Length - 1);
            stringTargetFilePath = Path.Combine(stringTargetDirectory, reportNamePrefix + string.Format("({0})", intReportNecessaryCounter) + Reports.REPORT_EXTENSION);
          }
          intReportNecessaryCounter++;
        }

        #region Transform to new document without macros
        XDocument xDocument = new XDocument();
        using (XmlWriter writer = xDocument.CreateWriter())
        {
          // The transform output is collected in memory and then written by the flat-to-package
          // converter at the target path.
          xslCompiledTransform.Transform(dataSource, argumentList, writer);
        }
        #endregion Transform to new document without macros
        #region Xml Flat To Opc file format
        FlatToOpcConverter.FlatToOpc(xDocument, stringTargetFilePath);
        #endregion Xml Flat To Opc file format

        if (File.Exists(stringTargetFilePath))
        {
          // Produces /q /a "path" unless the add-ins marker file exists, in which case it produces
          // /q "path". Word's /a switch keeps add-ins from loading.
          string stringArgument = string.Format("/q{1} \"{0}\"", stringTargetFilePath, new ReportsSettings().IsLoadAllAddinsEnabled() ? string.Empty : " /a");
          ProcessStartInfo startInfo = new ProcessStartInfo(stringApplicationPath, stringArgument);
          startInfo.UseShellExecute = true;
        
          using (Process process = new Process())
          {
            process.StartInfo = startInfo;
            process.Start();

            // Measures total CPU across all processors, not Word's process alone.
            PerformanceCounter performanceCounterCpu = new PerformanceCounter()
            {
              CategoryName = "Processor",
              CounterName = "% Processor Time",
              InstanceName = "_Total"
            };
  
            //initial delay
            System.Threading.Thread.Sleep(1000);
         
            //first call is bogus, do it twice... that seems to work
            float cpu = performanceCounterCpu.NextValue();
            System.Threading.Thread.Sleep(1000);
            // A PerformanceCounter's first NextValue returns 0, so a second reading after a delay
            // is the first real value.
            cpu = performanceCounterCpu.NextValue();
         
            //subsequent calls will measure cpu perfomance for 1 second
            //lets wait until the word cpu usage drops down so we can change the header and table of content
            int secondsAwake = 0;
            // Waits while total CPU stays above 3 percent, for at most 20 readings 250 ms apart.
            // Together with the two initial seconds, the wait is roughly 7 seconds at most.
            while (cpu > 3 && secondsAwake < 20)
            { 
              secondsAwake++;
              cpu = performanceCounterCpu.NextValue();
              System.Threading.Thread.Sleep(250);
            }
            performanceCounterCpu.Dispose();

            #region take last word document and write table of content
            // A foreground thread, so it keeps the process alive until it finishes, for up to 600
            // seconds. The short sleep gives it a head start before the Process object is
            // disposed.
            var thread = new System.Threading.Thread(UpdateTableOfContent) { IsBackground = false };
            thread.Start(stringTargetFilePath);
            System.Threading.Thread.Sleep(500);
            #endregion take last word document and write table of content
          }
        }
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message);
      }
    }

    /// <summary>
    /// Polls for up to 600 seconds. When the file is no longer locked, Word has let go of it and
    /// the method returns without updating. While it is locked, the method binds to the open
    /// document through its path, updates the first table of contents and refreshes the screen. Any
    /// failure, such as a document without a table of contents, is swallowed and retried every 2
    /// seconds.
    /// </summary>
    private static void UpdateTableOfContent(object objectParameterData)
    {
      if (objectParameterData == null)
        return;
      DateTime now = DateTime.Now;
      string filepath = (string)objectParameterData;

      while ((DateTime.Now - now).TotalSeconds < 600)
      {
        if (!IsFileLocked(filepath))
          return;

        Object wordDocument = null;
        try
        {
          // get document pointer
          wordDocument = Marshal.BindToMoniker(filepath);
          if (wordDocument != null)
          {
            try
            {
              Document mydoc = (Document)wordDocument;
              if (mydoc != null)
              {
                mydoc.TablesOfContents[1].Update();
                mydoc.Application.ScreenRefresh();
              }
              return;
            }
            catch (Exception) { }
          }
        }
        catch
        {
        }
        System.Threading.Thread.Sleep(2000);
      }
    }

    /// <summary>
    /// Opens the file for exclusive read and write. Any IOException counts as locked, and because
    /// FileNotFoundException is an IOException, a missing file counts as locked too.
    /// </summary>
    static bool IsFileLocked(string path)
    {
      FileStream stream = null;
      try
      {
        FileInfo file = new FileInfo(path);
        stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
      }
      catch (IOException)
      {
        return true;
      }
      finally
      {
        if (stream != null) stream.Close();
      }
      return false;
    }

    /// <summary>
    /// Loads the transform with no resolver and registers every attribute of the root element as a
    /// namespace under its local name, so xmlns:docx becomes the prefix docx. It first looks for a
    /// reportFile element and falls back to reportSource, which also sets isDocXamine. The method
    /// only ever sets that flag to true. It returns the node's text, or null when there is no docx
    /// prefix or neither node exists.
    /// </summary>
    public static string GetReportSource(string stringTransformFilePath, ref bool isDocXamine)
    {
      string stringSourcePath = null;
      XmlDocument xmlDocumentTransformFile = new XmlDocument();
      xmlDocumentTransformFile.XmlResolver = null;
      xmlDocumentTransformFile.Load(stringTransformFilePath);
      XmlNamespaceManager manager = new XmlNamespaceManager(xmlDocumentTransformFile.NameTable);
      if (xmlDocumentTransformFile.DocumentElement.Attributes != null)
      {
        foreach (XmlAttribute namespaceAttribute in xmlDocumentTransformFile.DocumentElement.Attributes)
        {
          manager.AddNamespace(namespaceAttribute.LocalName, namespaceAttribute.InnerText);
        }

        XmlNode node = null;
        try
        {
          if (manager.HasNamespace("docx"))
          {
            node = xmlDocumentTransformFile.SelectSingleNode("//docx:reportFile", manager);
            if (node == null)
            {
              node = xmlDocumentTransformFile.SelectSingleNode("//docx:reportSource", manager);
              if (node != null) isDocXamine = true;
            }
            if (node != null)
            {
              stringSourcePath = node.InnerText;
            }
          }
        }
        catch (NullReferenceException nullReferenceException)
        {
          throw nullReferenceException;
        }
      }
      return stringSourcePath;
    }

    /// <summary>
    /// Returns the menu unchanged, possibly null, when the directory does not exist. Otherwise it
    /// first removes items whose Tag matches a new key, so reloading the same directory does not
    /// duplicate them. Items for files deleted since the last load keep their place. The new items
    /// are then appended.
    /// </summary>
    public static System.Windows.Forms.ContextMenu LoadContextMenueDirectoryBased(
      System.Windows.Forms.ContextMenu contextMenue,
      string stringDirectoryPath,
      string stringFilter,
      SearchOption searchOption,
      EventHandler eventHandlerCustomReport,
      bool boolSepearator)
    {
      Dictionary<string, System.Windows.Forms.MenuItem> menues = GetFileBasedMenues(stringDirectoryPath, stringFilter, searchOption, eventHandlerCustomReport, boolSepearator);
      if (menues != null)
      {
        if (contextMenue == null)
        {
          contextMenue = new System.Windows.Forms.ContextMenu();
        }
        #region remove old Custom Report Items
        // Runs backwards so that RemoveAt does not shift items that are still to be visited.
        for (int index = contextMenue.MenuItems.Count - 1; index >= 0; index--)
        {
          if (contextMenue.MenuItems[index].Tag != null)
          {
            string str = contextMenue.MenuItems[index].Tag.ToString();
            if (menues.ContainsKey(str))
            {
              contextMenue.MenuItems[index].Click -= eventHandlerCustomReport;
              contextMenue.MenuItems.RemoveAt(index);
            }
          }
        }
        #endregion remove old Custom Report Items
        #region add Custom Report Items
        Dictionary<string, System.Windows.Forms.MenuItem>.Enumerator enumerator = menues.GetEnumerator();
        while (enumerator.MoveNext())
        {
          System.Windows.Forms.MenuItem menue = enumerator.Current.Value;
          contextMenue.MenuItems.Add(menue);
        }
        #endregion add Custom Report Items
      }
      return contextMenue;
    }

    /// <summary>
    /// Returns null when the directory does not exist. Otherwise it returns items keyed by full
    /// file path, led by an optional separator keyed by the directory path. Each item shows the
    /// file name without its extension and carries the full path in Tag for the click handler.
    /// </summary>
    public static Dictionary<string, System.Windows.Forms.MenuItem> GetFileBasedMenues(
      string stringDirectoryPath,
      string stringFilter,
      SearchOption searchOption,
      EventHandler eventHandlerMenuClick,
      bool boolSeparator)
    {
      #region get Menues based on file within directory
      Dictionary<string, System.Windows.Forms.MenuItem> menues = null;
      if (Directory.Exists(stringDirectoryPath))
      {
        string[] filePaths = Directory.GetFiles(stringDirectoryPath, stringFilter, searchOption);
        if (filePaths != null)
        {
          menues = new Dictionary<string, System.Windows.Forms.MenuItem>();
          if (boolSeparator)
          {
            System.Windows.Forms.MenuItem menuSeparator = new System.Windows.Forms.MenuItem("-");
            menuSeparator.Tag = stringDirectoryPath;
            menues.Add(stringDirectoryPath, menuSeparator);
          }

          for (int index = 0; index < filePaths.Length; index++)
          {
            string fileName = System.IO.Path.GetFileNameWithoutExtension(filePaths[index]);
            System.Windows.Forms.MenuItem newMenu = new System.Windows.Forms.MenuItem(fileName);
            newMenu.Tag = filePaths[index];
            newMenu.Click += eventHandlerMenuClick;
            menues.Add(filePaths[index], newMenu);
          }
        }
      }
      #endregion get Menues based on file within directory
      return menues;
    }

    #region page handling

    /// <summary>
    /// creates the PageRequest
    /// </summary>
    /// <param name="dictionaryResults"></param>
    /// <param name="stringDataType"></param>
    /// <returns></returns>
    private Dictionary<string, MSWordInfoRequest> CreatePageRequest(Dictionary<string, DataResultDated> dictionaryResults, string stringDataType)
    {
      Dictionary<string, MSWordInfoRequest> dictionaryPageRequest = new Dictionary<string, MSWordInfoRequest>();
      foreach (KeyValuePair<string, DataResultDated> pair in dictionaryResults)
      {
        if ((pair.Key == stringDataType) || (stringDataType == "All"))
        {
          if (pair.Value.DataResultData.Results != null)
          {
            if (pair.Value.DataResultData.Results.Count > 0)
            {
              using (Dictionary<GroupWordsIQ, GroupWordsIQ>.Enumerator enumerator = pair.Value.DataResultData.Results.GetEnumerator())
              {
                while (enumerator.MoveNext())
                {
                  CreatePageRequest(dictionaryPageRequest, enumerator.Current.Value);
                }
              }
            }
          }
        }
      }
      return dictionaryPageRequest;
    }

    /// <summary>
    /// adds the PageRequest
    /// </summary>
    /// <param name="dictionaryPageRequest"></param>
    /// <param name="groupWordsIQ"></param>
    private static void CreatePageRequest(Dictionary<string, MSWordInfoRequest> dictionaryPageRequest, GroupWordsIQ groupWordsIQ)
    {
      if ((groupWordsIQ.Words != null) && (groupWordsIQ.Words.Count > 0))
      {
        string id = groupWordsIQ.Words[0].Sentence.Paragraph.Position.Id;
        if (!dictionaryPageRequest.ContainsKey(id))
        {
          dictionaryPageRequest.Add(id, new MSWordInfoRequest());
        }
      }
      using (Dictionary<GroupWordsIQ, GroupWordsIQ>.Enumerator enumerator = groupWordsIQ.Children.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CreatePageRequest(dictionaryPageRequest, enumerator.Current.Value);
        }
      }
    }

    /// <summary>
    /// updates the page information of all results
    /// </summary>
    /// <param name="dictionaryPageRequest"></param>
    /// <param name="dictionaryResults"></param>
    private static void UpdatePageResults(Dictionary<string, MSWordInfoRequest> dictionaryPageRequest, Dictionary<string, DataResultDated> dictionaryResults)
    {
      foreach (KeyValuePair<string, DataResultDated> pair in dictionaryResults)
      {
        using (Dictionary<GroupWordsIQ, GroupWordsIQ>.Enumerator enumerator = pair.Value.DataResultData.Results.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            UpdatePageResults(dictionaryPageRequest, enumerator.Current.Value);
          }
        }
      }
    }

    /// <summary>
    /// updates the page information of the group and its children
    /// </summary>
    /// <param name="dictionaryPageRequest"></param>
    /// <param name="groupWordsIQ"></param>
    private static void UpdatePageResults(Dictionary<string, MSWordInfoRequest> dictionaryPageRequest, GroupWordsIQ groupWordsIQ)
    {
      // Copies page, relative page and section from the answer for the group's first-word
      // paragraph. Groups that share a paragraph get the same values, and groups whose id was not
      // requested keep their old values.
      if ((groupWordsIQ.Words != null) && (groupWordsIQ.Words.Count > 0))
      {
        string id = groupWordsIQ.Words[0].Sentence.Paragraph.Position.Id;
        if (dictionaryPageRequest.ContainsKey(id))
        {
          groupWordsIQ.Page = dictionaryPageRequest[id].Page;
          groupWordsIQ.PageRelative = dictionaryPageRequest[id].PageRelative;
          groupWordsIQ.Section = dictionaryPageRequest[id].Section;
        }
      }
      using (Dictionary<GroupWordsIQ, GroupWordsIQ>.Enumerator enumerator = groupWordsIQ.Children.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          UpdatePageResults(dictionaryPageRequest, enumerator.Current.Value);
        }
      }
    }
    #endregion page handling

    /// <summary>
    /// resolves environment variables and ensure that the path pointed to exists. If not it creates a new path based on this base: Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)
    /// this new path is build on Directory.Combine(ExecutingAssemblyWithoutFilename, stringPath)
    /// </summary>
    /// <param name="stringPath">may contain environment variables e.g: %PROGRAMDATA%</param>
    /// <returns>existing FileSystem path</returns>
    public static string ResolveFilePathParameter(string stringPath)
    {
      stringPath = Environment.ExpandEnvironmentVariables(stringPath);
      if (!File.Exists(stringPath))
      {
        string directoryPath = stringPath;
        if (stringPath.Contains(@"\")) directoryPath = stringPath.Substring(0, stringPath.LastIndexOf(@"\"));
        if (!Directory.Exists(directoryPath))
        {
          Uri path = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
          directoryPath = Path.GetDirectoryName(path.LocalPath);
          DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
          // remove leading slash from relative stringPath
          if (stringPath.StartsWith(@"\")) stringPath = stringPath.Remove(0, 1);
          stringPath = Path.Combine(directoryInfo.FullName, stringPath);
        }
      }
      return stringPath;
    }

    /// <summary>
    /// When Name is empty, the name is taken from the window caption's text before the first '-',
    /// trimmed. So "Report - Word" gives "Report", while a name containing '-' is cut at that
    /// point.
    /// </summary>
    public static string GetDocumentName(Document document)
    {
      string documentName = document.Name;
      if (string.IsNullOrEmpty(documentName))
      {
        string[] strings = document.ActiveWindow.Caption.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
        documentName = strings[0].Trim();
      }
      return documentName;
    }

    #region Nested type: eAssignType

    /// <summary>
    /// Selects whether WrapReportData stores the data in Detail as escaped text or as parsed XML.
    /// </summary>
    public enum eAssignType
    {
      InnerText,
      InnerXml
    }

    #endregion
  }
}
