// Stand-in for Aspose.Email's PST storage (not the real library, and not a PST writer: no served package
// writes PST). PersonalStorage keeps folders (with their container class) and items in memory and, on
// Dispose, writes them to the .pst path as plain UTF-8 text: the store's display name, then each folder's
// path and container class with its items, each item as its message class and its fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Appointments, Contacts, Notes, Drafts, DeletedItems }

    public class PersonalStorage : IDisposable
    {
        readonly string path;
        readonly Dictionary<StandardIpmFolder, FolderInfo> predefined = new Dictionary<StandardIpmFolder, FolderInfo>();

        PersonalStorage(string path) => this.path = path;

        public static PersonalStorage Create(string path, FileFormatVersion version) => new PersonalStorage(path);

        public MessageStore Store { get; } = new MessageStore();
        public FolderInfo RootFolder { get; } = new FolderInfo("Top of Personal Folders", "IPF.Note", null);

        /// <summary>Adds the store's folder of that kind below the root; a store has one of each kind.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            if (predefined.ContainsKey(kind)) throw new InvalidOperationException("The store already has its " + kind + " folder.");
            string containerClass = kind == StandardIpmFolder.Appointments ? "IPF.Appointment"
                : kind == StandardIpmFolder.Contacts ? "IPF.Contact"
                : kind == StandardIpmFolder.Notes ? "IPF.StickyNote" : "IPF.Note";
            return predefined[kind] = RootFolder.AddSubFolder(name, containerClass);
        }

        /// <summary>The store's folder of that kind, or null when it has none.</summary>
        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind) =>
            predefined.TryGetValue(kind, out FolderInfo f) ? f : null;

        public void Dispose()
        {
            var text = new StringBuilder("Personal storage (plain-text stand-in for a PST file)\r\n");
            text.Append("Display name: ").Append(Store.DisplayName).Append("\r\n");
            RootFolder.Write(text);
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }
    }

    public class MessageStore
    {
        internal string DisplayName { get; private set; } = "";

        public void ChangeDisplayName(string name) => DisplayName = name;
    }

    public class FolderInfo
    {
        readonly string containerClass;
        readonly FolderInfo parent;
        readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        readonly List<object> items = new List<object>();

        internal FolderInfo(string name, string containerClass, FolderInfo parent)
        {
            DisplayName = name;
            this.containerClass = containerClass;
            this.parent = parent;
        }

        public string DisplayName { get; }
        public int ContentCount => items.Count;
        public bool HasSubFolders => subFolders.Count > 0;

        public IEnumerable<FolderInfo> GetSubFolders() => subFolders;

        public string RetrieveFullPath() => parent == null ? "\\" : parent.RetrieveFullPath().TrimEnd('\\') + "\\" + DisplayName;

        public FolderInfo GetSubFolder(string name, bool ignoreCase) =>
            subFolders.FirstOrDefault(f => string.Equals(f.DisplayName, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));

        public FolderInfo AddSubFolder(string name) => AddSubFolder(name, "IPF.Note");

        /// <summary>Adds a subfolder; a name that is already taken (in any case) throws.</summary>
        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (GetSubFolder(name, true) != null) throw new InvalidOperationException("A folder named '" + name + "' already exists.");
            var f = new FolderInfo(name, containerClass, this);
            subFolders.Add(f);
            return f;
        }

        public void AddMessage(MapiMessage message) => items.Add(message);

        public void AddMapiMessageItem(IMapiMessageItem item) => items.Add(item);

        internal void Write(StringBuilder text)
        {
            text.Append("\r\nFolder: ").Append(RetrieveFullPath()).Append("\r\nContainer class: ").Append(containerClass)
                .Append("\r\nItems: ").Append(items.Count).Append("\r\n");
            for (int i = 0; i < items.Count; i++)
            {
                string body = items[i] is MapiMessage m ? "IPM.Note\r\n" + MessageText(m.Source)
                    : ((IMapiMessageItem)items[i]).MessageClass + "\r\n" + ((IMapiMessageItem)items[i]).ToText();
                text.Append("  Item ").Append(i + 1).Append(": ").Append(Indent(body.TrimEnd(), "    ").TrimStart()).Append("\r\n");
            }
            foreach (FolderInfo f in subFolders) f.Write(text);
        }

        static string MessageText(MailMessage m) =>
            "Subject: " + m.Subject + "\r\nFrom: " + m.From + "\r\nTo: " + m.To + "\r\nCC: " + m.CC + "\r\nDate: " + m.Date +
            "\r\nAttachments: " + string.Join(", ", m.Attachments.Select(a => a.Name)) + "\r\nBody:\r\n" + Indent(m.Body ?? "", "  ");

        static string Indent(string text, string prefix) =>
            string.Join("\r\n", text.Replace("\r\n", "\n").Split('\n').Select(l => prefix + l));
    }
}
