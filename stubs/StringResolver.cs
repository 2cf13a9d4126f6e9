// Stand-in for the hidden string table that the renamed classes read through StringResolver.Resolve(n).
// That table is not part of this source, so this decodes nothing: it gives the number back as invariant
// text. A lookup that uses the result as a resource key or a file name fails at run time, as expected.
using System.Globalization;

internal static class StringResolver
{
    public static string Resolve(int id) => id.ToString(CultureInfo.InvariantCulture);
}
