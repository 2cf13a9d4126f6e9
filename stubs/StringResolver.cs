// Stand-in for the hidden string table that the renamed classes read through StringResolver.Resolve(n).
// That table is not part of this source, so this decodes nothing: it gives the number back as invariant
// text. While the application runs, that text is also made an application resource with itself as key
// and value, so that Common.GetWord(Resolve(n)) finds it and shows the number; a header compared with
// GetWord(Resolve(n)) stays consistent.
using System.Globalization;
using System.Windows;

internal static class StringResolver
{
    public static string Resolve(int id)
    {
        string text = id.ToString(CultureInfo.InvariantCulture);
        Application app = Application.Current;
        if (app != null && !app.Resources.Contains(text))
        {
            app.Resources[text] = text;
        }
        return text;
    }
}
