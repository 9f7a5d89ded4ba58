using System.Data;
using System.IO;

namespace MulticastTV {
    static class ExportToM3U {

        /// <summary>
        /// chan_to_len_field picks where the number goes: true gives #EXTINF:0,5 - News and false
        /// gives #EXTINF:5,News for channel 5 named News.
        /// </summary>
        public static void Start(string file, bool chan_to_len_field, string IpPrefix) {

            bool useipprefix = false;

            // A prefix of only spaces leaves the scheme as it is.
            IpPrefix = IpPrefix.Trim();
            if (IpPrefix.Length > 0) {
                useipprefix = true;
            }

            StreamWriter sw = File.CreateText(file);

            sw.WriteLine("#EXTM3U");

            DataView dv = ChannelTable.Data.Tables["Channels"].DefaultView;
            dv.Sort = "Chan";
            
            ExportToXspf.EnsureUniqueChanNumbers(dv);
            // iterate through your channel table
            foreach (DataRowView dr in dv) {
                string ip = dr[0].ToString();
                int chan = (int) dr[1];
                string name = dr[2].ToString();

                if (chan_to_len_field)
                    sw.WriteLine("#EXTINF:0," + chan + " - " + name);
                else
                    sw.WriteLine("#EXTINF:" + chan + "," + name);

                if (useipprefix) {
                    sw.WriteLine(IpPrefix + ip);
                } else {
                    if (dr["RTP"].ToString() == "Y") {         // has RTP
                        sw.WriteLine("rtp://@" + ip);
                    } else {
                        sw.WriteLine("udp://@" + ip);
                    }
                }

                sw.WriteLine("");
            }

            sw.Close();
        }
    }
}
