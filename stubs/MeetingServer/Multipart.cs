// Stand-in for the meeting server (see README): reads a multipart/form-data body.
using System.Collections.Generic;
using System.Text;

namespace MeetingServer
{
    public static class Multipart
    {
        /// <summary>
        /// The parts of the body by their form name.
        /// </summary>
        public static Dictionary<string, byte[]> Parse(byte[] body, string boundary)
        {
            var parts = new Dictionary<string, byte[]>();
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headerStart = start + delimiter.Length + 2;
                int next = IndexOf(body, delimiter, headerStart);
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                if (next < 0 || headerEnd < 0 || headerEnd > next)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart);
                int nameAt = headers.IndexOf("name=\"") + 6;
                string name = headers.Substring(nameAt, headers.IndexOf('"', nameAt) - nameAt);
                int dataStart = headerEnd + 4;
                byte[] data = new byte[next - 2 - dataStart];
                System.Array.Copy(body, dataStart, data, 0, data.Length);
                parts[name] = data;
                start = next;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
