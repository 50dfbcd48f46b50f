// Stands in for the maker's framework PrilaVia.Utils.Registry: settings kept in one section of an ini file
// below a special folder (backslashes in the relative path are folder separators).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PrilaVia.Utils.Registry
{
    public interface IRegistry
    {
        T GetValue<T>(string key, T defaultValue);
        void SetValue<T>(string key, T value);
    }

    public class RegistryBase : IRegistry
    {
        private readonly string section;
        private readonly bool writeDefaults;

        /// <param name="writeDefaults">store a default value that is read while the key is missing</param>
        public RegistryBase(Environment.SpecialFolder folder, string relativePath, string section, bool writeDefaults)
        {
            var root = Environment.GetEnvironmentVariable("TELLALIN_SETTINGS_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Environment.GetFolderPath(folder);
            FileName = Path.Combine(root, relativePath.Replace('\\', Path.DirectorySeparatorChar));
            this.section = section;
            this.writeDefaults = writeDefaults;
        }

        public string FileName { get; }

        public T GetValue<T>(string key, T defaultValue)
        {
            lock (typeof(RegistryBase))
            {
                var lines = ReadLines();
                var value = Find(lines, key, out _);
                if (value == null)
                {
                    if (writeDefaults)
                        SetValue(key, defaultValue);
                    return defaultValue;
                }
                try
                {
                    return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return defaultValue;
                }
            }
        }

        public void SetValue<T>(string key, T value)
        {
            lock (typeof(RegistryBase))
            {
                var lines = ReadLines();
                var text = key + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
                if (Find(lines, key, out var index) != null)
                {
                    lines[index] = text;
                }
                else
                {
                    var start = lines.FindIndex(l => IsSection(l, section));
                    if (start < 0)
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(text);
                    }
                    else
                    {
                        var end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
                        lines.Insert(end < 0 ? lines.Count : end, text);
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.WriteAllLines(FileName, lines);
            }
        }

        private List<string> ReadLines() => File.Exists(FileName) ? File.ReadAllLines(FileName).ToList() : new List<string>();

        private static bool IsSection(string line, string name)
            => line.Trim().Equals("[" + name + "]", StringComparison.OrdinalIgnoreCase);

        private string Find(List<string> lines, string key, out int index)
        {
            var inSection = false;
            for (index = 0; index < lines.Count; index++)
            {
                var line = lines[index].Trim();
                if (line.StartsWith("["))
                {
                    inSection = IsSection(line, section);
                    continue;
                }
                var eq = line.IndexOf('=');
                if (inSection && eq > 0 && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return null;
        }
    }
}
