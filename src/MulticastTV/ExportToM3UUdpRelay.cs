using System.Data;
using System.IO;

namespace MulticastTV {
    class ExportToM3UUdpRelay {
        /// <summary>
        /// Lists every channel as "Channel N" over plain UDP, with no renumbering and no RTP
        /// handling.
        /// </summary>
        public void Start(string file) {
            StreamWriter sw = File.CreateText(file);
            sw.WriteLine("#EXTM3U");

            DataView dv = ChannelTable.Data.Tables["Channels"].DefaultView;

            dv.Sort = "Chan";

            // iterate through your channel table
            foreach (DataRowView dr in dv) {
                string ip = dr[0].ToString();
                int chan = (int)dr[1];

                sw.WriteLine("#EXTINF:0,Channel " + chan);
                sw.WriteLine("udp://@" + ip);
            }

            sw.Close();
        }
    }
}
