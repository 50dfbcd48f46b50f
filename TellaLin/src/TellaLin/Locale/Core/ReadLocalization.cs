/*
 * Reads the module's text file once, in the constructor, into a dictionary, and answers every
 * lookup from that dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TellaLin.Locale.Core
{
    /// <summary>A module's texts, one "Key=Text" a line; a missing key gives the key's own name.</summary>
    public class ReadLocalization
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public ReadLocalization(string file)
        {
            // A missing file leaves the dictionary empty, so every lookup returns the key's name.
            if (!File.Exists(file))
                return;
            foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
            {
                var eq = line.IndexOf('=');
                // The key needs at least one character before the first '=', and lines starting
                // with '#' are skipped. Only the key is trimmed, so "Title = Hello" maps Title to
                // " Hello". A later duplicate key overwrites the earlier one.
                if (eq > 0 && !line.StartsWith("#"))
                    texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
        }

        /// <summary>
        /// Looks up by the enum value's name, e.g. a value named Title finds the line keyed Title.
        /// </summary>
        public string GetRegisteredString(object owner, Enum key)
            => texts.TryGetValue(key.ToString(), out var text) ? text : key.ToString();
    }
}
