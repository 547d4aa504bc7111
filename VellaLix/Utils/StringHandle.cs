using System;
using System.Text;

namespace VellaLix.Utils
{
    public class StringHandle
    {
        /// <summary>
        /// The value that follows the given "name=" in a query, up to the next '&amp;'; empty when
        /// the name is not there.
        /// </summary>
        public static string AnalysisCommon(string query, string name)
        {
            if (string.IsNullOrEmpty(query))
            {
                return string.Empty;
            }
            string parameters = "&" + query.TrimStart('?');
            int start = parameters.IndexOf("&" + name, StringComparison.Ordinal);
            if (start < 0)
            {
                return string.Empty;
            }
            string rest = parameters.Substring(start + 1 + name.Length);
            int end = rest.IndexOf('&');
            return end < 0 ? rest : rest.Substring(0, end);
        }

        /// <summary>
        /// Decodes base64 text (URL-escaped or not) into a string of the given encoding; text that
        /// is not base64 gives an empty string.
        /// </summary>
        public static string DecodeBase64(Encoding encoding, string text)
        {
            try
            {
                return encoding.GetString(Convert.FromBase64String(Uri.UnescapeDataString(text)));
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }
    }
}
