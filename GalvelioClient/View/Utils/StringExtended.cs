using System.Linq;

namespace GalvelioClient.View.Utils
{
    public static class StringExtended
    {
        /// <summary>
        /// The text without its white space; null stays null.
        /// </summary>
        public static string RemoveWhitespace(this string text)
        {
            return text == null ? null : new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }
    }
}
