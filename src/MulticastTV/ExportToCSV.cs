/*
 * Writes the channel list as CSV sorted by channel number, with columns Channel, Name, Locked,
 * Group, Language and Ip, quoting fields that contain commas.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace MulticastTV {
    class ExportToCSV {
        public void Start(string file) {
            DataView dv = ChannelTable.Data.Tables["Channels"].DefaultView;
            // Sorting sets the table's shared DefaultView, so the Chan order stays in effect for
            // other code that reads that view afterwards.
            dv.Sort = "Chan";
            ExportToXspf.EnsureUniqueChanNumbers(dv);
            StringBuilder sb = new StringBuilder();
            sb.Append("Channel,Name,Locked,Group,Language,Ip\r\n");

            foreach (DataRowView drv in dv) {
// Channel Name  Locked  Group Language  MullticastIP
                string ip = drv[0].ToString();

                if (ip.Contains(","))
                    ip = "\"" + ip + "\"";

                int channel = (int) drv[1];

                string Name = drv[2].ToString();
                // Name and Group drop any inner quotes before being wrapped, so a comma inside
                // cannot split the field; e.g. My "Best", TV becomes "My Best, TV".
                if (Name.Contains(",")) {
                    Name = Name.Replace("\"", "");
                    Name = "\"" + Name + "\"";
                }

                string Language = drv[4].ToString();
                // Only the first language of a comma list is kept, e.g. en,de becomes en, so this
                // field never needs quoting.
                if (Language.Contains(",")) {
                    Language = Language.Replace("\"", "");
                    Language = Language.Split(",".ToCharArray())[0];
                }

                string Group = drv[3].ToString();
                if (Group.Contains(",")) {
                    Group = Group.Replace("\"", "");
                    Group = "\"" + Group + "\"";
                }
                string Locked = "0";
                if (Locked.Contains(",")) {
                    Locked = Locked.Replace("\"", "");
                    Locked = "\"" + Locked + "\"";
                }

                sb.Append(channel.ToString() + "," + Name + "," + Locked + "," + Group + "," + Language + "," + ip + "\r\n");
                
            }
           
            StreamWriter sw = File.CreateText(file);
            
            //trim off the last new line
            if (sb.Length - 2 > 0) {
                // Without the final \r\n the file does not end with an empty line; the header
                // alone is longer than two characters, so this always runs.
                sb.Remove(sb.Length - 2, 2);
            }

            sw.Write(sb);
            sw.Close();
        }
    }
}
