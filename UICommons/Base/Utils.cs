namespace UICommons.Base
{
    using Microsoft.Win32;

    public class Utils
    {
        /// <summary>
        /// The value under key\path, as text; null when the path or the value is not there.
        /// </summary>
        public static string ReadRegedit(RegistryKey key, string path, string name)
        {
            using (RegistryKey sub = key.OpenSubKey(path))
            {
                return sub?.GetValue(name)?.ToString();
            }
        }

        /// <summary>
        /// Writes the value under key\path, creating the path when needed.
        /// </summary>
        public static void WriteRegedit(RegistryKey key, string path, string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey sub = key.CreateSubKey(path))
            {
                sub.SetValue(name, value, kind);
            }
        }
    }
}
