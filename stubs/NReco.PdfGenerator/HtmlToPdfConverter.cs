// Stand-in for NReco.PdfGenerator (not the real library): HtmlToPdfConverter runs Debian's wkhtmltopdf,
// the engine the real library wraps, to turn an HTML file into a PDF. HostTool also serves the UseOffice stand-in.
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        /// <summary>Renders <paramref name="htmlFilePath"/> to <paramref name="outputPdfFilePath"/>; the cover page is not used.
        /// wkhtmltopdf exits 1 over unloadable <c>cid:</c> images yet writes the PDF: a written PDF counts as success.</summary>
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            string output = HostTool.HostPath(outputPdfFilePath);
            File.Delete(output);
            HostTool.Run("wkhtmltopdf", "-q", "--encoding", "utf-8", "--enable-local-file-access", HostTool.HostPath(htmlFilePath), output);
            if (!File.Exists(output)) throw new IOException("wkhtmltopdf wrote no PDF for " + htmlFilePath);
        }
    }

    /// <summary>Runs a tool of the host and waits for it to exit.</summary>
    internal static class HostTool
    {
        internal static void Run(string file, params string[] args)
        {
            string line = string.Join(" ", args.Select(a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
            using (var p = Process.Start(new ProcessStartInfo(file, line) { UseShellExecute = false }))
                p.WaitForExit();
        }

        // The tool sees host paths: where MONO_IOMAP (case or all) maps the program's backslashes to '/' for its own file
        // access, map them likewise; otherwise a backslash is part of the file name and stays.
        internal static string HostPath(string path)
        {
            string full = Path.GetFullPath(path), map = System.Environment.GetEnvironmentVariable("MONO_IOMAP") ?? "";
            return Path.DirectorySeparatorChar == '/' && (map.Contains("all") || map.Contains("case")) ? full.Replace('\\', '/') : full;
        }
    }
}
