// Part of the small working replacement for Aspose.Email (not the real library): the content-line
// text shared by its iCalendar (RFC 5545) and vCard 3.0 (RFC 2426) code: TEXT escaping, folding of
// lines longer than 75 octets, unfolding, and splitting a line into name, TYPE values and value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Aspose.Email.Calendar
{
    internal sealed class ContentLine
    {
        public string Name;                    // upper case
        public List<string> Types = new List<string>();   // TYPE values, upper case
        public string Value;                   // raw, still escaped
    }

    internal static class ContentLines
    {
        public static string Escape(string s) =>
            (s ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                     .Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");

        public static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' || c == 'N' ? Environment.NewLine : c.ToString());
            }
            return sb.ToString();
        }

        /// <summary>Splits a structured value (N, ADR, ORG) on unescaped ';' and unescapes each part.</summary>
        public static string[] Parts(string value, int count)
        {
            var parts = new List<string>();
            int start = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\') i++;
                else if (value[i] == ';') { parts.Add(Unescape(value.Substring(start, i - start))); start = i + 1; }
            }
            parts.Add(Unescape(value.Substring(start)));
            while (parts.Count < count) parts.Add("");
            return parts.ToArray();
        }

        /// <summary>Appends one content line, folded so no line exceeds 75 octets of UTF-8.</summary>
        public static void Write(StringBuilder sb, string line)
        {
            int octets = 0;
            for (int i = 0; i < line.Length; i++)
            {
                int n = char.IsHighSurrogate(line[i]) && i + 1 < line.Length ? 2 : 1;
                int size = Encoding.UTF8.GetByteCount(line.ToCharArray(i, n));
                if (octets + size > 75) { sb.Append("\r\n "); octets = 1; }
                sb.Append(line, i, n);
                octets += size;
                i += n - 1;
            }
            sb.Append("\r\n");
        }

        /// <summary>Unfolds the text and parses each line that has a value.</summary>
        public static List<ContentLine> Read(string text)
        {
            var result = new List<ContentLine>();
            foreach (string line in text.Replace("\r\n", "\n").Replace("\n ", "").Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string[] head = line.Substring(0, colon).Split(';');
                var cl = new ContentLine { Name = head[0].ToUpperInvariant(), Value = line.Substring(colon + 1) };
                foreach (string p in head.Skip(1))
                    if (p.StartsWith("TYPE=", StringComparison.OrdinalIgnoreCase))
                        cl.Types.AddRange(p.Substring(5).ToUpperInvariant().Split(','));
                result.Add(cl);
            }
            return result;
        }

        /// <summary>A DATE-TIME as written: local or zone time.</summary>
        public static string FormatDate(DateTime d) => d.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);

        public static DateTime ParseDate(string s) => DateTime.ParseExact(s, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
    }
}
