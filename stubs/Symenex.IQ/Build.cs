/*
 * Stand-in for the host add-in's Symenex.IQ.Build types that Symenex.Reports uses. The host fills
 * the side filters and the results; GroupWordsIQ keeps the data contract names that the report
 * part writer in Symenex.Reports rewrites.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    public enum eSideFilterType
    {
        DefineTool
    }

    public enum eSideFilterTriggersCollectionType
    {
        Search
    }

    public enum eDocumentObject
    {
        Document
    }

    public enum eDocumentOperation
    {
        PageInfo
    }

    public static class DataObjectIQ
    {
        public static Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> SideFilters { get; } =
            new Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>>();
    }

    /// <summary>
    /// A store of named string properties, kept as XML in the user's application data folder and
    /// seeded from a master file beside this assembly.
    /// </summary>
    public class TermDefinitionStorage : DataSet
    {
        private const string PROPERTY_TABLE = "Property";
        private const string FILE_NAME = "TermDefinitionStorage.xml";

        public static FileInfo USER_DATA_STORAGE_FILE =>
            new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Symenex", FILE_NAME));

        public static FileInfo MASTER_DATA_STORAGE_FILE =>
            new FileInfo(Path.Combine(Path.GetDirectoryName(new Uri(typeof(TermDefinitionStorage).Assembly.CodeBase).LocalPath), FILE_NAME));

        public TermDefinitionStorage() : base("TermDefinitionStorage")
        {
            DataTable table = this.Tables.Add(PROPERTY_TABLE);
            table.PrimaryKey = new[] { table.Columns.Add("Name"), };
            table.Columns.Add("Value");
        }

        public string GetProperty(string name, string fallback)
        {
            DataRow row = this.Tables[PROPERTY_TABLE].Rows.Find(name);
            return row == null ? fallback : (string)row["Value"];
        }

        public void SetProperty(string name, string value)
        {
            DataRow row = this.Tables[PROPERTY_TABLE].Rows.Find(name);
            if (row == null)
            {
                this.Tables[PROPERTY_TABLE].Rows.Add(name, value);
            }
            else
            {
                row["Value"] = value;
            }
        }

        public void Save(FileInfo file)
        {
            file.Directory.Create();
            this.WriteXml(file.FullName);
        }
    }

    public class MSWordInfoRequest
    {
        public int Page { get; set; }

        public int PageRelative { get; set; }

        public int Section { get; set; }
    }

    public class IQEventArgs : EventArgs, IDisposable
    {
        public IQEventArgs(string name, eDocumentObject documentObject, eDocumentOperation operation, object parameter, object data, Dispatcher dispatcher)
        {
            this.Operation = operation;
            this.Data = data;
        }

        public eDocumentOperation Operation { get; }

        public object Data { get; set; }

        public void Dispose()
        {
            this.Data = null;
        }
    }

    public class DataResultDated
    {
        public DataResult DataResultData { get; set; }
    }

    public class DataResult
    {
        public string DataType { get; set; }

        public string Header { get; set; }

        public Dictionary<GroupWordsIQ, GroupWordsIQ> Results { get; set; } = new Dictionary<GroupWordsIQ, GroupWordsIQ>();

        /// <summary>
        /// The results in page order.
        /// </summary>
        public List<GroupWordsIQ> GetSortedResults()
        {
            return this.Results.Values.OrderBy(result => result.Page).ToList();
        }
    }

    [DataContract]
    public class GroupWordsIQ
    {
        [DataMember]
        public List<Word> Words { get; set; } = new List<Word>();

        [DataMember]
        public Dictionary<GroupWordsIQ, GroupWordsIQ> Children { get; set; } = new Dictionary<GroupWordsIQ, GroupWordsIQ>();

        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public int PageRelative { get; set; }

        [DataMember]
        public int Section { get; set; }

        [DataMember]
        public string Text { get; set; }
    }

    [DataContract]
    public class Word
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public Sentence Sentence { get; set; }
    }

    [DataContract]
    public class Sentence
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public Paragraph Paragraph { get; set; }
    }

    [DataContract]
    public class Paragraph
    {
        [DataMember]
        public Position Position { get; set; }
    }

    [DataContract]
    public class Position
    {
        [DataMember]
        public string Id { get; set; }
    }
}
