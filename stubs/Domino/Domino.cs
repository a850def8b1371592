// Stand-in for the Lotus Notes client's COM classes (namespace Domino), not the real library.
// A session opens a stand-in database file (plain XML, see NsfFile.cs) and serves its views,
// documents, items and attachments read-only; the DXL exporter writes a document as XML.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Domino
{
    /// <summary>Item kinds the stand-in database files name; the program only compares with ATTACHMENT.</summary>
    public enum IT_TYPE { RICHTEXT, NUMBERS, DATETIMES, NAMES, ATTACHMENT, TEXT }

    public class NotesSession
    {
        public void Initialize(string password) { }

        /// <summary>Reads the file at <paramref name="dbFile"/> once; null if it does not exist, throws if it is no stand-in database.</summary>
        public NotesDatabase GetDatabase(string server, string dbFile, bool createOnFail)
        {
            return File.Exists(dbFile) ? NsfFile.Read(dbFile) : null;
        }

        public NotesDXLExporter CreateDXLExporter() => new NotesDXLExporter();
    }

    public class NotesSessionClass : NotesSession { }

    public class NotesDatabase
    {
        private readonly NotesView[] views;

        internal NotesDatabase(string fileName, NotesView[] views)
        {
            FileName = fileName;
            this.views = views;
        }

        public string FileName { get; }

        /// <summary>Every view and folder in file order, as a fresh array (an object[] at run time).</summary>
        public object Views => views.Clone();

        public NotesView GetView(string name) =>
            views.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public class NotesView
    {
        private readonly NotesViewEntry[] entries;

        internal NotesView(string name, bool isFolder, bool isDefaultView, NotesDocument[] documents)
        {
            Name = name;
            IsFolder = isFolder;
            IsDefaultView = isDefaultView;
            entries = documents.Select(d => new NotesViewEntry(d)).ToArray();
        }

        public string Name { get; }
        public bool IsFolder { get; }
        public bool IsDefaultView { get; }
        public int EntryCount => entries.Length;

        public NotesDocument GetFirstDocument() => entries.Length > 0 ? entries[0].Document : null;

        public NotesViewNavigator CreateViewNav(object cacheSize) => new NotesViewNavigator(entries);

        public void Clear() { }
    }

    public class NotesViewNavigator
    {
        private readonly NotesViewEntry[] entries;

        internal NotesViewNavigator(NotesViewEntry[] entries) { this.entries = entries; }

        public NotesViewEntry GetFirstDocument() => entries.Length > 0 ? entries[0] : null;

        /// <summary>The entry after <paramref name="entry"/> in its view; null after the last.</summary>
        public NotesViewEntry GetNextDocument(NotesViewEntry entry)
        {
            int next = Array.IndexOf(entries, entry) + 1;
            return next > 0 && next < entries.Length ? entries[next] : null;
        }
    }

    public class NotesViewEntry
    {
        internal NotesViewEntry(NotesDocument document) { Document = document; }

        public NotesDocument Document { get; }
    }

    public class NotesDocument
    {
        internal readonly NotesItem[] items;
        internal readonly NotesEmbeddedObject[] attachments;

        internal NotesDocument(NotesItem[] items, NotesEmbeddedObject[] attachments, int? size)
        {
            this.items = items;
            this.attachments = attachments;
            Size = size ?? items.Sum(i => i.Name.Length + i.Text.Length) + attachments.Sum(a => a.Bytes.Length) + 1;
        }

        /// <summary>Stored size, or the item and attachment lengths when the file gives none.</summary>
        public int Size { get; }

        /// <summary>Every item in stored order, as a fresh array (an object[] at run time).</summary>
        public object Items => items.Clone();

        public NotesItem GetFirstItem(string name) =>
            items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));

        public NotesEmbeddedObject GetAttachment(string fileName) =>
            attachments.FirstOrDefault(a => string.Equals(a.Name, fileName, StringComparison.OrdinalIgnoreCase));
    }

    public class NotesItem
    {
        private readonly string[] values;

        internal NotesItem(string name, IT_TYPE type, string[] values)
        {
            Name = name;
            this.type = type;
            this.values = values;
        }

        internal string Name { get; }
        public IT_TYPE type { get; }

        /// <summary>The values joined with ';' (no space).</summary>
        public string Text => string.Join(";", values);

        /// <summary>The values as a fresh array (an object[] at run time); for an attachment item [0] is the file name.</summary>
        public object Values => values.Clone();
    }

    public class NotesEmbeddedObject
    {
        internal NotesEmbeddedObject(string name, byte[] bytes)
        {
            Name = name;
            Bytes = bytes;
        }

        internal string Name { get; }
        internal byte[] Bytes { get; }

        /// <summary>Writes the attachment's bytes to exactly <paramref name="path"/>, overwriting.</summary>
        public void ExtractFile(string path) => File.WriteAllBytes(path, Bytes);
    }

    public class NotesDXLExporter
    {
        /// <summary>The document (a NotesDocument) with its items and attachments as XML text.</summary>
        public string Export(object input)
        {
            var doc = (NotesDocument)input;
            var xml = new XElement("document",
                doc.items.Select(i => new XElement("item",
                    new XAttribute("name", i.Name),
                    new XAttribute("type", i.type.ToString().ToLowerInvariant()),
                    ((string[])i.Values).Select(v => new XElement("value", v)))),
                doc.attachments.Select(a => new XElement("attachment",
                    new XAttribute("name", a.Name), Convert.ToBase64String(a.Bytes))));
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + xml;
        }
    }
}
