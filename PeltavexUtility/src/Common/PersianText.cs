namespace Peltavex.Utility.Common
{
    /// <summary>
    /// Brings Persian text typed with Arabic letters to the Persian letters, so that the same word
    /// compares equal whichever keyboard wrote it.
    /// </summary>
    public static class PersianText
    {
        public static string Clean(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            return text
                .Replace('\u064A', '\u06CC')
                .Replace('\u0649', '\u06CC')
                .Replace('\u0643', '\u06A9');
        }
    }
}
