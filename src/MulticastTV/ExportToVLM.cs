/*
 * Exports the channels as a media configuration script (Vlm) and as a matching RTSP M3U playlist
 * (M3u), both in Chan order. Each media is named after the channel with spaces removed. A row
 * whose number is 0 or equals the previous row's number also gets its first audio language in
 * parentheses, so two streams of one channel get distinct names.
 */
using System;
using System.Data;
using System.IO;

namespace MulticastTV {
    class ExportToVLM {

        public void Vlm(string file) {
            StreamWriter sw = File.CreateText(file);

            int lastchan = 0;

            DataView dv = ChannelTable.Data.Tables["Channels"].DefaultView;

            dv.Sort = "Chan";

            // iterate through your channel table
            foreach (DataRowView dr in dv) {
                string ip = dr[0].ToString();
                int chan = (int)dr[1];
                string name = dr[2].ToString();
                // Split always returns at least one element, so an empty Audio value yields an
                // empty language rather than an exception.
                string lang = dr[4].ToString().Split(",".ToCharArray())[0]; // first language

                // The check looks only at the previous row, so the first row of a repeated number
                // keeps the bare name: two rows numbered 3 named Info with audio en and de give
                // Info and Info(de).
                if (lastchan != chan  && chan != 0) {
                    sw.WriteLine("new " + name.Replace(" ", "") + " vod enabled ");
                    if (dr["RTP"].ToString() == "Y") {         // has RTP
                        sw.WriteLine("setup " + name.Replace(" ", "") + " input rtp://@" + ip);
                    } else {
                        sw.WriteLine("setup " + name.Replace(" ", "") + " input udp://@" + ip);
                    }
                }else {
                    sw.WriteLine("new " + name.Replace(" ", "") + "(" + lang.Replace(" ", "") + ") vod enabled ");
                    if (dr["RTP"].ToString() == "Y") {         // has RTP
                        sw.WriteLine("setup " + name.Replace(" ", "") + "(" + lang.Replace(" ", "") + ") input rtp://@" + ip);
                    } else {
                        sw.WriteLine("setup " + name.Replace(" ", "") + "(" + lang.Replace(" ", "") + ") input udp://@" + ip);
                    }
                
                }
                lastchan = chan;
            }
            sw.Close();
        }

        /// <summary>
        /// Writes an RTSP playlist whose paths match the media names produced by Vlm. The same
        /// channel-0 and same-number rule adds the "(lang)" suffix, the first language with spaces
        /// removed, as Vlm does.
        /// </summary>
        public void M3u(string file, string rtspServer) {
            StreamWriter sw = File.CreateText(file);

            sw.WriteLine("#EXTM3U");
            int lastchan = 0;
            DataView dv = ChannelTable.Data.Tables["Channels"].DefaultView;

            dv.Sort = "Chan";
            
            // iterate through your channel table
            foreach (DataRowView dr in dv) {
                string ip = dr[0].ToString();
                int chan = (int)dr[1];
                string name = dr[2].ToString();

                // Spaces are stripped once here so the language in the title and in the path
                // match, e.g. " de,en" gives de.
                string lang = dr[4].ToString().Split(",".ToCharArray())[0].Replace(" ", "");

                if (lastchan != chan && chan != 0) {
                    sw.WriteLine("#EXTINF:-1," + chan + " - " + name );
                    sw.WriteLine("rtsp://" + rtspServer + "/" + name.Replace(" ", "") );
                } else {
                    sw.WriteLine("#EXTINF:-1," + chan + " - "+ name  + " (" + lang + ")");
                    sw.WriteLine("rtsp://" + rtspServer + "/" + name.Replace(" ", "") + "(" + lang + ")");
                }

                lastchan = chan;
            }
            sw.Close();
        }
    }
}
