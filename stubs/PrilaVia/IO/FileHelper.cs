// Stands in for the maker's framework PrilaVia.IO: reads a file that another program may hold open.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PrilaVia.IO
{
    public static class FileHelper
    {
        public static string[] ReadAllLinesUninterrupted(string path, Encoding encoding)
        {
            var lines = new List<string>();
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream, encoding))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }
            return lines.ToArray();
        }
    }
}
