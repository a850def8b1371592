// Stand-in for SautinSoft.UseOffice (not the real library, which drives Microsoft Office): UseOfficeConverter
// converts HTML to DOC or DOCX with LibreOffice headless (soffice --convert-to).
using System;
using System.Diagnostics;
using System.IO;

namespace SautinSoft.UseOffice
{
    /// <summary>The conversions the program asks for.</summary>
    public enum eDirection { HTML_to_DOC, HTML_to_DOCX }

    public class UseOfficeConverter
    {
        const int TimeoutMs = 180000;
        static readonly object OneAtATime = new object();

        /// <summary>Converts <paramref name="src"/> into <paramref name="dst"/>; 0 when the file was written, 1 otherwise
        /// (soffice exits 0 even when it wrote nothing, so the output file decides).</summary>
        public int ConvertFile(string src, string dst, eDirection direction)
        {
            string input = HostPath(src), output = HostPath(dst);
            string filter = direction == eDirection.HTML_to_DOCX ? "docx:MS Word 2007 XML" : "doc:MS Word 97";
            string outDir = Path.Combine(Path.GetTempPath(), "UseOfficeStandIn-" + Guid.NewGuid().ToString("N"));
            string profile = new Uri(Path.Combine(Path.GetTempPath(), "UseOfficeStandIn-profile-" + Environment.UserName)).AbsoluteUri;
            var psi = new ProcessStartInfo("soffice", "-env:UserInstallation=" + Quote(profile) + " --headless --norestore --convert-to "
                + Quote(filter) + " --outdir " + Quote(outDir) + " " + Quote(input))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true
            };
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HOME"))) psi.EnvironmentVariables["HOME"] = Path.GetTempPath();
            Directory.CreateDirectory(outDir);
            try
            {
                lock (OneAtATime)
                    using (var p = Process.Start(psi))
                    {
                        p.OutputDataReceived += (s, e) => { };
                        p.ErrorDataReceived += (s, e) => { };
                        p.BeginOutputReadLine();
                        p.BeginErrorReadLine();
                        if (!p.WaitForExit(TimeoutMs)) { try { p.Kill(); } catch (InvalidOperationException) { } return 2; }
                        p.WaitForExit();
                    }
                string[] written = Directory.GetFiles(outDir);
                if (written.Length == 0 || new FileInfo(written[0]).Length == 0) return 1;
                if (File.Exists(output)) File.Delete(output);
                File.Move(written[0], output);
                return 0;
            }
            finally { Directory.Delete(outDir, true); }
        }

        // The tool sees host paths: where MONO_IOMAP (case or all) maps the program's backslashes to '/' for its own file
        // access, map them likewise; otherwise a backslash is part of the file name and stays.
        static string HostPath(string path)
        {
            string full = Path.GetFullPath(path), map = Environment.GetEnvironmentVariable("MONO_IOMAP") ?? "";
            return Path.DirectorySeparatorChar == '/' && (map.Contains("all") || map.Contains("case")) ? full.Replace('\\', '/') : full;
        }

        static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}

// src/Wizard.cs:13 says `using UseOffice;`; a namespace only exists in an assembly through a type, hence the marker.
namespace UseOffice
{
    internal static class NamespaceMarker { }
}
