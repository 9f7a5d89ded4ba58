/*
 * Writes one XML channel fragment per row in channel order, after a fixed XML comment line, with
 * no enclosing root element. Each fragment carries the channel number, EPG id, a name, an igmp URL
 * and, when a logo is set, three image links.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace MulticastTV
{
    static class ExportToSiolBox
    {
        public static void Start(string file)
        {
            StreamWriter sw = File.CreateText(file);

            DataView dw = ChannelTable.Data.Tables["Channels"].DefaultView;
            dw.Sort = "Chan";

            ExportToXspf.EnsureUniqueChanNumbers(dw);

            string comment = string.Format("<!--{0}-->", "Kopiraj in prilepi takoj za channel-list oznako v originalni playlisti.");
            sw.WriteLine(comment);

            foreach (DataRowView dr in dw)
            {
                string ip = dr[0].ToString();
                int chan = (int)dr[1];
                string epgId = dr["EpgId"].ToString();
                string name = dr["Name"].ToString();
                string logo = dr["Logo"].ToString();

                // number and ams-number both take the channel number made unique above; id carries
                // the EPG id and may be empty.
                sw.WriteLine("<channel number=\"" + chan + "\" ams-number=\"" + chan + "\" allowuserhide=\"1\" id=\"" + epgId + "\">");

                // A non-empty EPG id replaces the channel name in name and description and is
                // written without CDATA; otherwise the name is wrapped in CDATA.
                if (epgId.Length > 0)
                {
                    sw.WriteLine("<name>" + epgId + "</name>");
                    sw.WriteLine("<description><![CDATA[" + epgId + "]]></description>");
                }
                else
                {
                    sw.WriteLine("<name><![CDATA[" + name + "]]></name>");
                    sw.WriteLine("<description><![CDATA[" + name + "]]></description>");
                }

                sw.WriteLine("<url>igmp://" + ip + "/1</url>");
                sw.WriteLine("<adult>false</adult>");

                if (logo.Length > 0)
                {
                    // The logo is lowercased with spaces turned into underscores, and .png is
                    // added unless it already ends in .png or .jpg, so Chan One becomes
                    // chan_one.png.
                    string logoImg = logo.ToLower().Replace(' ', '_');
                    if ((!logoImg.EndsWith(".png")) && (!logoImg.EndsWith(".jpg")))
                        logoImg += ".png";
                    sw.WriteLine("<img>http://cdn1.siol.tv/logo/120x60/" + logoImg + "</img>");
                    sw.WriteLine("<img>http://cdn1.siol.tv/logo/93x78/" + logoImg + "</img>");
                    sw.WriteLine("<img>http://cdn1.siol.tv/logo/250x50/" + logoImg + "</img>");
                }

                sw.WriteLine("<dvb></dvb>");
                sw.WriteLine("</channel>");
            }

            sw.Close();
        }
    }
}
