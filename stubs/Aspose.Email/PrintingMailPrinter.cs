// Part of the small working replacement for Aspose.Email (not the real library): prints a message to
// PDF. The message's HTML body (or its plain body escaped in <pre>) goes to a temporary UTF-8 .html file
// that the NReco.PdfGenerator stand-in (wkhtmltopdf) turns into the PDF; it throws when none is written.
using System;
using System.IO;
using System.Text;

namespace Aspose.Email.Printing
{
    public enum MessageFormattingFlags { None }

    public enum PrintFormat { Pdf }

    public class MailPrinter
    {
        public MessageFormattingFlags FormattingFlags { get; set; }

        public void Print(MailMessage message, string outputFile, PrintFormat format)
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(temp, message.HtmlDocument(), new UTF8Encoding(false));
            try
            {
                new NReco.PdfGenerator.HtmlToPdfConverter().GeneratePdfFromFile(temp, null, outputFile);
            }
            finally
            {
                File.Delete(temp);
            }
        }
    }
}
