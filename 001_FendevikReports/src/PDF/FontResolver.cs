using System.IO;
using PdfSharp.Fonts;

namespace Fendevik.Reports.PDF
{
    /// <summary>
    /// Шрифты для PDFsharp: на Windows PDFsharp находит "Arial" сам; под Mono (Linux) шрифтов Windows нет,
    /// поэтому любое семейство отдается файлами DejaVu Sans (пакет Debian fonts-dejavu-core).
    /// Если файлов DejaVu нет, возвращается null и PDFsharp ищет шрифт своим способом.
    /// </summary>
    class FontResolver : IFontResolver
    {
        private const string Dir = "/usr/share/fonts/truetype/dejavu/";

        public static void Install()
        {
            if (GlobalFontSettings.FontResolver == null && File.Exists(Dir + "DejaVuSans.ttf"))
                GlobalFontSettings.FontResolver = new FontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string face = "DejaVuSans" + (isBold && isItalic ? "-BoldOblique" : isBold ? "-Bold" : isItalic ? "-Oblique" : "");
            return File.Exists(Dir + face + ".ttf") ? new FontResolverInfo(face) : null;
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Dir + faceName + ".ttf");
        }
    }
}
