// Part of the small working replacement for Aspose.Email (not the real library): the content-line
// text shared by its iCalendar (RFC 5545) and vCard 3.0 (RFC 2426) code: TEXT escaping, folding of
// lines longer than 75 octets, unfolding, and splitting a line into name, parameters and value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Aspose.Email.Calendar
{
    internal sealed class ContentLine
    {
        public string Name;                    // upper case, group prefix ("item1.") removed
        public List<string> Types = new List<string>();   // TYPE values and bare parameters, upper case
        public Dictionary<string, string> Params = new Dictionary<string, string>();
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

        /// <summary>Unfolds the text and parses each non-empty line.</summary>
        public static List<ContentLine> Read(string text)
        {
            var result = new List<ContentLine>();
            text = text.Replace("\r\n", "\n").Replace("\n ", "").Replace("\n\t", "");
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int colon = -1;
                bool quoted = false;
                for (int i = 0; i < line.Length && colon < 0; i++)
                    if (line[i] == '"') quoted = !quoted;
                    else if (line[i] == ':' && !quoted) colon = i;
                if (colon < 0) continue;
                string[] head = line.Substring(0, colon).Split(';');
                var cl = new ContentLine { Value = line.Substring(colon + 1) };
                cl.Name = head[0].Substring(head[0].LastIndexOf('.') + 1).ToUpperInvariant();
                for (int i = 1; i < head.Length; i++)
                {
                    int eq = head[i].IndexOf('=');
                    if (eq < 0) { cl.Types.Add(head[i].ToUpperInvariant()); continue; }
                    string name = head[i].Substring(0, eq).ToUpperInvariant(), value = head[i].Substring(eq + 1).Trim('"');
                    cl.Params[name] = value;
                    if (name == "TYPE") foreach (string t in value.Split(',')) cl.Types.Add(t.ToUpperInvariant());
                }
                result.Add(cl);
            }
            return result;
        }

        /// <summary>One "Name: value" line of an item's ToText, line breaks shown as \n; empty values left out.</summary>
        public static void Field(StringBuilder sb, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                sb.Append(name).Append(": ").Append(value.Replace("\r\n", "\\n").Replace("\n", "\\n")).Append("\n");
        }

        /// <summary>A DATE-TIME as written: UTC with 'Z', else local or zone time without it.</summary>
        public static string FormatDate(DateTime d) =>
            d.Kind == DateTimeKind.Utc ? d.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture)
                                       : d.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);

        /// <summary>Reads a DATE or DATE-TIME; a UTC time comes back as local time, others as written.</summary>
        public static DateTime ParseDate(string s)
        {
            if (s.Length == 8) return DateTime.ParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture);
            if (s.EndsWith("Z"))
                return DateTime.SpecifyKind(DateTime.ParseExact(s.TrimEnd('Z'), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture), DateTimeKind.Utc).ToLocalTime();
            return DateTime.ParseExact(s, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
        }
    }
}
