// Stand-in for the Lotus Notes client: reader of the stand-in database file, not the real .nsf format.
//
// The stand-in database file is plain UTF-8 XML:
//   <database>
//     <view name="($Inbox)" folder="false" default="false">     folder/default: true|false, default false
//       <document size="120">                                   size: optional override of NotesDocument.Size
//         <item name="Subject">Hello</item>                     one value: the element text
//         <item name="SendTo" type="names">                     several values: <value> children
//           <value>a@example.com</value><value>b@example.com</value>
//         </item>
//         <item name="$FILE" type="attachment">notes.txt</item> value = the attachment's file name
//         <attachment name="notes.txt">SGVsbG8=</attachment>   the file's bytes, Base64
//       </document>
//     </view>
//   </database>
// Views keep file order; a document belongs to the view it is written in (repeat it to show it in two).
// type names an IT_TYPE member, case-insensitive (text, numbers, datetimes, names, richtext, attachment);
// without it an item is TEXT, or ATTACHMENT when named $FILE. NotesItem.Text joins the values with ';'.
// Size without the attribute: the item name and text lengths plus the attachment bytes, plus one.
// Dates are plain text such as 2024-05-01 10:15:00 (the program parses them in the current culture).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Domino
{
    internal static class NsfFile
    {
        /// <summary>Reads the whole file at once; throws if it is not a stand-in database.</summary>
        internal static NotesDatabase Read(string path)
        {
            XElement root = XDocument.Load(path).Root;
            if (root.Name != "database")
                throw new InvalidDataException("Not a stand-in Notes database: " + path);
            var views = root.Elements("view").Select(v => new NotesView(
                (string)v.Attribute("name") ?? "",
                (bool?)v.Attribute("folder") ?? false,
                (bool?)v.Attribute("default") ?? false,
                v.Elements("document").Select(ReadDocument).ToArray())).ToArray();
            return new NotesDatabase(path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1), views);
        }

        private static NotesDocument ReadDocument(XElement d) => new NotesDocument(
            d.Elements("item").Select(ReadItem).ToArray(),
            d.Elements("attachment").Select(a => new NotesEmbeddedObject(
                (string)a.Attribute("name"), Convert.FromBase64String(a.Value.Trim()))).ToArray(),
            (int?)d.Attribute("size"));

        private static NotesItem ReadItem(XElement i)
        {
            string name = (string)i.Attribute("name") ?? "";
            string type = (string)i.Attribute("type") ?? (name.Equals("$FILE", StringComparison.OrdinalIgnoreCase) ? "attachment" : "text");
            var values = i.Elements("value").Any() ? i.Elements("value").Select(v => v.Value).ToArray() : new[] { i.Value };
            return new NotesItem(name, (IT_TYPE)Enum.Parse(typeof(IT_TYPE), type, true), values);
        }
    }
}
