// Stands in for the terminal maker's SDK: the tables that a terminal declares, its lists (uploaded to it)
// and its records (read from it), with their fields' widths in bytes.
using System;
using System.Linq;
using System.Text;

namespace Ralnevo
{
    public enum VariableTypesEnum
    {
        VT_SY = 1,
        VT_GV = 2
    }

    public class DFField
    {
        public DFField(string name, int length)
        {
            Name = name;
            Length = length;
        }

        public string Name { get; }
        public int Length { get; }
    }

    public class DFTable
    {
        public DFTable(string name, params DFField[] fields)
        {
            Name = name;
            Fields = fields;
        }

        public string Name { get; }
        public DFField[] Fields { get; }
        public int Length => Fields.Sum(f => f.Length);

        /// <summary>The row's fields at offset, zero bytes cut off, tab-separated.</summary>
        internal string Decode(byte[] bytes, int offset)
            => string.Join("\t", Fields.Select(f =>
            {
                var value = TableDeclarations.Latin1.GetString(bytes, offset, f.Length).TrimEnd('\0');
                offset += f.Length;
                return value;
            }));
    }

    public class TableDeclarations
    {
        public enum TableType
        {
            List,
            Record
        }

        private static DFField F(string name, int length) => new DFField(name, length);

        private static readonly DFTable[] Lists =
        {
            new DFTable("PersonalstammPZE", F("Ausweis_NR", 20), F("Name", 40), F("Barcode", 32)),
            new DFTable("Infotexte", F("Typ", 1), F("Ausweis_NR", 20), F("Name", 40), F("Text", 34)),
            new DFTable("Salden", F("Ausweis_NR", 20), F("Saldo", 40)),
            new DFTable("Projekte", F("Barcode", 32), F("Name", 40)),
            new DFTable("PersonalProjekte", F("Barcode", 32), F("Name", 40), F("Ausweis_NR", 20)),
            new DFTable("Tasks", F("Projekt", 32), F("Barcode", 32), F("Name", 40)),
            new DFTable("Kunden", F("Barcode", 32), F("Name", 40)),
            new DFTable("Dienstgang", F("TaskId", 32), F("Name", 40))
        };

        internal static readonly DFTable[] Records =
        {
            new DFTable("PZE", F("Ausweis_NR", 20), F("DatumUhrzeit", 19), F("Kennung", 1), F("PRJ-ID", 36), F("TSK-ID", 36), F("CUS-ID", 36), F("SN", 10)),
            new DFTable("Zutrittsmeldung", F("Ausweis_NR", 20), F("DatumUhrzeit", 19), F("Kennung", 1), F("TM", 10), F("Status", 3)),
            new DFTable("Fieber", F("Ausweis_NR", 20), F("DatumUhrzeit", 19), F("Kennung", 1), F("Temperatur", 10))
        };

        private readonly TableType type;

        public TableDeclarations(TableType type)
        {
            this.type = type;
        }

        public DFTable[] Tables { get; private set; }

        /// <summary>Reads the declarations of an open channel's terminal.</summary>
        public bool LoadFromDevice(int channelId, int deviceId, string fileName)
        {
            if (DFComDLL.TerminalOf(channelId) == null)
                return false;
            Tables = type == TableType.List ? Lists : Records;
            return true;
        }

        internal static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
    }

    /// <summary>A record as the terminal sends it: the index of its table, then its fields at their widths.</summary>
    public class DFRecord
    {
        private readonly byte[] buffer;
        private readonly TableDeclarations declarations;

        public DFRecord(byte[] buffer, TableDeclarations declarations)
        {
            this.buffer = buffer;
            this.declarations = declarations;
        }

        /// <summary>The fields' values, tab-separated.</summary>
        public string TabbedString()
        {
            return declarations.Tables[buffer[0]].Decode(buffer, 1);
        }
    }
}
