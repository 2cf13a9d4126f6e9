// Stand-in for Spire.PDF's PdfDocument, which NuGet does not serve here. It holds only what the PDF
// import calls: LoadFromFile and SaveAsImage(pageIndex). The page is rendered by the PDFtoImage
// package (PDFium) and handed back as a System.Drawing image.
using System;
using System.Drawing;
using System.IO;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        private byte[] _pdf;

        public void LoadFromFile(string fileName)
        {
            _pdf = File.ReadAllBytes(fileName);
        }

        public Image SaveAsImage(int pageIndex)
        {
            MemoryStream png = new MemoryStream();
            PDFtoImage.Conversion.SavePng(png, _pdf, pageIndex);
            png.Position = 0;
            // Image.FromStream needs its stream open for the image's lifetime; the image owns it.
            return Image.FromStream(png);
        }

        public void Dispose()
        {
            _pdf = null;
        }
    }
}
