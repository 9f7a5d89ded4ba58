/*
 * Writes the channel table as a PLS playlist: a header with the entry count, a numbered Title and
 * File pair for each row in channel order, and a closing Version line.
 */
using System;
using System.Data;
using System.IO;

namespace MulticastTV
{
    class ExportToPLS
    {
        public static void Start(string file, string IpPrefix)
        {
            bool prefixUsed = false;
            // A prefix of only spaces does not count as used.
            IpPrefix = IpPrefix.Trim();
            if (IpPrefix.Length > 0)
            {
                prefixUsed = true;
            }

            StreamWriter sw = File.CreateText(file);
            sw.WriteLine("[playlist]");

            DataView dw = ChannelTable.Data.Tables["Channels"].DefaultView;
            // Sorting by Chan sets the entry order, and the sort stays on the shared default view
            // after the export.
            dw.Sort = "Chan";

            // The count is the number of rows in the view, which matches the entries written
            // below.
            sw.WriteLine("NumberOfEntries=" + dw.Count);
            sw.WriteLine("");

            ExportToXspf.EnsureUniqueChanNumbers(dw);

            int entryNum = 1;
            foreach (DataRowView dr in dw)
            {
                string addr = dr[0].ToString();
                int chan = (int)dr[1];
                string name = dr[2].ToString();

                sw.WriteLine(string.Format("Title{0}={1}", entryNum, name));
                if (prefixUsed)
                    sw.WriteLine(string.Format("File{0}={1}", entryNum, IpPrefix + addr));
                else
                    if (dr["RTP"].ToString() == "Y")
                        sw.WriteLine(string.Format("File{0}=rtp://@{1}", entryNum, addr));
                    else
                        sw.WriteLine(string.Format("File{0}=udp://@{1}", entryNum, addr));

                sw.WriteLine("");
                entryNum++;
            }

            sw.WriteLine("Version=2");
            sw.Close();
        }
    }
}
