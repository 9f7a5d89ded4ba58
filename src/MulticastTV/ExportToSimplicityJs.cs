/*
 * Writes the channel table as a JavaScript file assigning one array literal of per-channel arrays
 * to a global variable, in channel order, with text fields escaped for string literals.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace MulticastTV
{
    static class ExportToSimplicityJs
    {
        public static void Start(string file, bool recserv)
        {
            StreamWriter sw = File.CreateText(file);
            // The flag only picks the variable name; the array content is identical.
            if (recserv)
                sw.Write("MctvRecSrvPlaylist=[");
            else
                sw.Write("la=[");

            DataView dw = ChannelTable.Data.Tables["Channels"].DefaultView;
            dw.Sort = "Chan";

            ExportToXspf.EnsureUniqueChanNumbers(dw);

            int idx = 0;    // 0 based index array
            foreach (DataRowView dr in dw)
            {
                // Splits on colons: with no colon the port is empty, and only the first two parts
                // are used, so A:1234 gives ip A and port 1234.
                string[] ipP = dr[0].ToString().Split(":".ToCharArray());
                string ip = ipP[0];
                string port = "";
                if (ipP.Length > 1) port = ipP[1];

                int chan = (int)dr[1];
                // Only text before the first comma is kept for name, language, group and EPG id,
                // so group News,Sport becomes News.
                string name = JsString(dr[2].ToString().Split(",".ToCharArray())[0]);
                string lang = JsString(dr[4].ToString().Split(",".ToCharArray())[0]);
                string group = JsString(dr[3].ToString().Split(",".ToCharArray())[0]);
                string epgId = JsString(dr[5].ToString().Split(",".ToCharArray())[0]);

                // A comma precedes every element but the first, so no trailing comma is written.
                if (idx > 0)
                    sw.Write(",");

                // The online field is always the quoted string false.
                string onlineJS = "false";
                // Simplicity JS
                // id, name, chan, ip, port, group, lang, epgId, online
                sw.Write("[" + idx.ToString() + ",\"" + name + "\",\"" + chan.ToString() + "\",\"" + ip + "\",\"" + port + "\",\"" + group + "\",\"" + lang + "\",\"" + epgId + "\",\"" + onlineJS + "\"]");
                idx++;
            }

            sw.Write("];");
            sw.Close();
        }

        /// <summary>
        /// Escapes backslashes and double quotes, so the value stays one JavaScript string.
        /// </summary>
        static string JsString(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
