using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ExcelDataReader;

namespace MulticastTV {
    /// <summary>
    /// Reads the layout that ExportToCSV writes (Channel, Name, Locked, Group, Language, Ip) from a
    /// CSV file or from the first sheet of an Excel 97-2003 workbook, adding rows in Import's
    /// column order.
    /// </summary>
    class ImportFromExcelAndCsv {
        string file;

        public ImportFromExcelAndCsv(string file) {
            this.file = file;
        }

        /// <summary>
        /// With header set, the first row holds the column names and is skipped.
        /// </summary>
        public DataTable FromExcel(DataTable dt, bool header) {
            using (FileStream fs = File.OpenRead(file))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(fs)) {
                while (reader.Read()) {
                    if (header) {
                        header = false;
                        continue;
                    }
                    string[] fields = { "", "", "", "", "", "" };
                    for (int i = 0; i < fields.Length && i < reader.FieldCount; i++)
                        fields[i] = Convert.ToString(reader.GetValue(i));
                    addRow(dt, fields);
                }
            }
            return dt;
        }

        /// <summary>
        /// The first line is the header. A quoted field may hold commas; empty lines are skipped.
        /// </summary>
        public DataTable fromCsv(DataTable dt) {
            StreamReader sr = File.OpenText(file);
            string line = sr.ReadLine();
            while ((line = sr.ReadLine()) != null) {
                if (line.Length == 0) continue;

                List<string> fields = new List<string>();
                string field = "";
                bool quoted = false;
                foreach (char c in line) {
                    if (c == '"') {
                        quoted = !quoted;
                    } else if (c == ',' && !quoted) {
                        fields.Add(field);
                        field = "";
                    } else {
                        field += c;
                    }
                }
                fields.Add(field);
                addRow(dt, fields.ToArray());
            }
            sr.Close();
            return dt;
        }

        // Fewer than six fields make the index reads throw.
        static void addRow(DataTable dt, string[] fields) {
            int channel = 0;
            int.TryParse(fields[0].Trim(), out channel);
            string IPprefix = "";
            string IP = Import.splitAddress(fields[5].Trim(), out IPprefix);

            if (IP != String.Empty)
                dt.Rows.Add(new object[] { channel, fields[1], fields[3], fields[2], IP, IPprefix, fields[4], "", "" });
        }
    }
}
