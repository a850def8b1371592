// Stand-in for the Lotus Notes client's COM classes (Domino / Interop.Domino), not the real library.
// A session opens a stand-in database file (plain XML, see NsfFile.cs) and serves its views,
// documents, items and attachments read-only; the DXL exporter writes a document as XML.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Domino
{
    /// <summary>Item kinds; the program only compares with ATTACHMENT.</summary>
    public enum IT_TYPE
    {
        RICHTEXT = 1,
        NUMBERS = 768,
        DATETIMES = 1024,
        NAMES = 1074,
        ATTACHMENT = 1084,
        TEXT = 1280,
    }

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

        /// <summary>Every view and folder in file order, as a fresh object[].</summary>
        public object Views => views.Cast<object>().ToArray();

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
            entries = documents.Select((d, i) => new NotesViewEntry(d, i)).ToArray();
            foreach (var entry in entries)
                entry.Siblings = entries;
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
            if (entry == null || entry.Index + 1 >= entry.Siblings.Length)
                return null;
            return entry.Siblings[entry.Index + 1];
        }
    }

    public class NotesViewEntry
    {
        internal NotesViewEntry(NotesDocument document, int index)
        {
            Document = document;
            Index = index;
        }

        /// <summary>All entries of the view, set once while the view is built.</summary>
        internal NotesViewEntry[] Siblings;
        internal readonly int Index;

        public NotesDocument Document { get; }
    }

    public class NotesDocument
    {
        private readonly NotesItem[] items;
        private readonly NotesEmbeddedObject[] attachments;

        internal NotesDocument(NotesItem[] items, NotesEmbeddedObject[] attachments, int? size)
        {
            this.items = items;
            this.attachments = attachments;
            Size = size ?? items.Sum(i => i.Name.Length + i.Text.Length) + attachments.Sum(a => a.Bytes.Length) + 1;
        }

        /// <summary>Stored size, or the item and attachment lengths when the file gives none.</summary>
        public int Size { get; }

        /// <summary>Every item in stored order, as a fresh object[].</summary>
        public object Items => items.Cast<object>().ToArray();

        public NotesItem GetFirstItem(string name) =>
            items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));

        public NotesEmbeddedObject GetAttachment(string fileName) =>
            attachments.FirstOrDefault(a => string.Equals(a.Name, fileName, StringComparison.OrdinalIgnoreCase));

        internal NotesItem[] AllItems => items;
        internal NotesEmbeddedObject[] Attachments => attachments;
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

        public string Name { get; }
        public IT_TYPE type { get; }

        /// <summary>The values joined with ';' (no space).</summary>
        public string Text => string.Join(";", values);

        /// <summary>The values as a fresh object[]; for an attachment item [0] is the file name.</summary>
        public object Values => values.Cast<object>().ToArray();
    }

    public class NotesEmbeddedObject
    {
        internal NotesEmbeddedObject(string name, byte[] bytes)
        {
            Name = name;
            Bytes = bytes;
        }

        public string Name { get; }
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
                doc.AllItems.Select(i => new XElement("item",
                    new XAttribute("name", i.Name),
                    new XAttribute("type", i.type.ToString().ToLowerInvariant()),
                    ((object[])i.Values).Select(v => new XElement("value", v)))),
                doc.Attachments.Select(a => new XElement("attachment",
                    new XAttribute("name", a.Name), Convert.ToBase64String(a.Bytes))));
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + xml;
        }
    }
}

namespace Interop.Domino
{
    /// <summary>Marks the namespace that the program imports; nothing in it is used.</summary>
    public static class InteropDominoMarker { }
}
