namespace TellaLin.Ralnevo.DataAccessLayer.Ralnevo
{
    /// <summary>
    /// A helper class.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Limits the length of <paramref name="text"/> to <paramref name="size"/>, if the text is longer than the size,...
        /// will be appended. In this cases the size of the length of <paramref name="text"/> is <paramref name="size"/>,
        /// the "..." are counted!
        /// </summary>
        /// <param name="text">The text to limit</param>
        /// <param name="size">The max size of the length of <paramref name="text"/>.</param>
        /// <returns>A limited text</returns>
        public static string Limit(this string text, int size)
        {
            if (text == null)
            {
                return null;
            }

            if (text.Length <= size)
            {
                return text;
            }

            // The cut leaves room for the four characters of " ...". With size 40, a 50-character
            // text becomes 36 + 4 = 40. If size is below 4 and the text is longer, Substring
            // throws.
            return text.Substring(0, size - 4) + " ...";
        }
    }
}
