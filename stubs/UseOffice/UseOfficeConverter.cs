// Stand-in for SautinSoft.UseOffice (not the real library, which drives Microsoft Office): UseOfficeConverter
// converts HTML to DOC or DOCX with LibreOffice headless (soffice --convert-to).
using System;
using System.IO;
using NReco.PdfGenerator;

namespace SautinSoft.UseOffice
{
    /// <summary>The conversions the program asks for.</summary>
    public enum eDirection { HTML_to_DOC, HTML_to_DOCX }

    public class UseOfficeConverter
    {
        /// <summary>Converts <paramref name="src"/> into <paramref name="dst"/>; 0 when the file was written, 1 otherwise
        /// (soffice exits 0 even when it wrote nothing, so the output file decides).</summary>
        public int ConvertFile(string src, string dst, eDirection direction)
        {
            string outDir = Path.Combine(Path.GetTempPath(), "UseOfficeStandIn-" + Guid.NewGuid().ToString("N"));
            string profile = new Uri(Path.Combine(Path.GetTempPath(), "UseOfficeStandIn-profile-" + Environment.UserName)).AbsoluteUri;
            Directory.CreateDirectory(outDir);
            try
            {
                HostTool.Run("soffice", "-env:UserInstallation=" + profile, "--headless", "--norestore", "--convert-to",
                    direction == eDirection.HTML_to_DOCX ? "docx:MS Word 2007 XML" : "doc:MS Word 97", "--outdir", outDir, HostTool.HostPath(src));
                string[] written = Directory.GetFiles(outDir);
                if (written.Length == 0) return 1;
                File.Copy(written[0], HostTool.HostPath(dst), true);
                return 0;
            }
            finally { Directory.Delete(outDir, true); }
        }
    }
}
