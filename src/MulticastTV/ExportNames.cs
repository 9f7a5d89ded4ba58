/*
 * Writes a text file with one "Name=" line per channel row, in table order, with the name from
 * column 2; repeated names are written again.
 */
using System.Data;
using System.IO;

namespace MulticastTV {
    class ExportNames {
        public static void Start(string file) {

            StreamWriter sw = File.CreateText(file);

            // iterate through your channel table
            foreach (DataRow dr in ChannelTable.Data.Tables["Channels"].Rows) {
                string name = dr[2].ToString();

                sw.WriteLine(name+"=");            
            }
            sw.Close();

        }
    }
}
