// Stand-in for NReco.PdfGenerator (not the real library): HtmlToPdfConverter runs Debian's wkhtmltopdf,
// the engine the real library wraps, to turn an HTML file into a PDF.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        const int TimeoutMs = 120000;

        /// <summary>Renders <paramref name="htmlFilePath"/> to <paramref name="outputPdfFilePath"/>; the cover page is not used.
        /// wkhtmltopdf exits 1 over unloadable <c>cid:</c> images yet writes the PDF: a written PDF counts as success.</summary>
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            string input = HostPath(htmlFilePath), output = HostPath(outputPdfFilePath);
            if (File.Exists(output)) File.Delete(output);
            var errors = new StringBuilder();
            var psi = new ProcessStartInfo("wkhtmltopdf", "-q --encoding utf-8 --enable-local-file-access " + Quote(input) + " " + Quote(output))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true
            };
            using (var p = Process.Start(psi))
            {
                p.OutputDataReceived += (s, e) => { };
                p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                if (!p.WaitForExit(TimeoutMs))
                {
                    try { p.Kill(); } catch (InvalidOperationException) { }
                    throw new TimeoutException("wkhtmltopdf did not finish within " + TimeoutMs / 1000 + " s: " + input);
                }
                p.WaitForExit();
                if (!File.Exists(output) || new FileInfo(output).Length == 0)
                    throw new IOException("wkhtmltopdf (exit code " + p.ExitCode + ") wrote no PDF for " + input + ": " + errors);
            }
        }

        // The tool sees host paths: where MONO_IOMAP (case or all) maps the program's backslashes to '/' for its own file
        // access, map them likewise; otherwise a backslash is part of the file name and stays.
        static string HostPath(string path)
        {
            string full = Path.GetFullPath(path), map = Environment.GetEnvironmentVariable("MONO_IOMAP") ?? "";
            return Path.DirectorySeparatorChar == '/' && (map.Contains("all") || map.Contains("case")) ? full.Replace('\\', '/') : full;
        }

        static string Quote(string path) => "\"" + path.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
