using System;
using System.Text;

namespace VellaLix.Utils
{
    public class LogUtil
    {
        /// <summary>
        /// Base64 of the UTF-8 text, so that it is not written to the log as plain text; null stays
        /// null.
        /// </summary>
        public static string Base64Log(string text)
        {
            return text == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
