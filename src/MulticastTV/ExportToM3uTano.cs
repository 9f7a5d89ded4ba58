/*
 * Writes an extended M3U carrying group, audio, EPG id and logo per channel, in one of two
 * dialects chosen by tano. The file is written in a loop. After each pass, consecutive rows in the
 * Chan-sorted view that share a nonzero number are collected, and if any were found the user is
 * asked whether to correct them. On OK the whole file is written again with the view first passed
 * to ExportToXspf.EnsureUniqueChanNumbers. On Cancel, or when no duplicates were found, the loop
 * ends and the file keeps the last pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace MulticastTV {
    class ExportToM3uTano {

        public void Start(string file, string datasetname, bool tano) {

            bool DuplicateChannelNumbers = false;
            bool fixNumbers = false;

            // Entries have the form number.name, e.g. 5.News and 5.Sport for two channels numbered
            // 5.
            List<string> dupnums = new List<string>();
            

            while (true) {

                StreamWriter sw = File.CreateText(file);

                sw.WriteLine("#EXTM3U");
                sw.WriteLine("#EXTNAME:" + datasetname);
                sw.WriteLine();

                Int32 lastchan = 0;
                string lastName = "";
                DataView dv = ChannelTable.Data.Tables["Channels"].DefaultView;

                dv.Sort = "Chan";
                if (fixNumbers)
                    ExportToXspf.EnsureUniqueChanNumbers(dv);
                
                // iterate through your channel table
                foreach (DataRowView dr in dv) {
                    string ip = dr[0].ToString();
                    Int32 chan = (Int32)dr[1];
                    // Names get a capital first letter and groups a capital first letter per
                    // comma-separated group, e.g. news,sport becomes News,Sport.
                    string name = FirstToUpper(dr[2].ToString(), false);
                    string audio = dr[4].ToString();
                    string group = FirstToUpper(dr[3].ToString(), true);
                    string epgid = dr[5].ToString();
                    string logo = dr[6].ToString();

                    if (!tano) {
                        sw.WriteLine("#EXTINF:0, " + chan + " - " + name);
                    } else { //Tano
                        sw.WriteLine("#EXTINF:" + chan + "," + name);
                    }

                    // Without tano the logo rides as a fourth #EXTTV field; with tano the logo
                    // gets its own #EXTLOGO line and #EXTTV keeps three fields.
                    if (!tano && logo.Length > 0) {
                        sw.WriteLine("#EXTTV:" + group + ";" + audio + ";" + epgid + ";" + logo);
                    } else {
                        sw.WriteLine("#EXTTV:" + group + ";" + audio + ";" + epgid);
                    }

                    if (tano && logo.Length > 0) {
                        sw.WriteLine("#EXTLOGO:" + logo);
                    }

                    if (dr["RTP"].ToString() == "Y") {         // has RTP
                        sw.WriteLine("rtp://@" + ip);
                    } else {
                        sw.WriteLine("udp://@" + ip);
                    }

                    sw.WriteLine();

                    // Only adjacent rows are compared, which catches every repeat because the view
                    // is sorted by Chan; channel 0 is never reported.
                    if (lastchan == chan && chan!=0) {
                        DuplicateChannelNumbers = true;

                        dupnums.Add(lastchan.ToString()+"."+lastName);
                        dupnums.Add(chan.ToString()+"."+name);
                    }

                    lastchan = chan;
                    lastName = name;

                }

                sw.Close();

                if (!DuplicateChannelNumbers)
                    break;

                string dnums = "";
                foreach (string s in dupnums) {
                    dnums = dnums +" "+ s;
                }

                // Any answer but OK ends the loop with the duplicates left in the written file.
                if (MessageBox.Show("Some channels have the same number! ( "+dnums+" ) Click OK to correct", "Warning", MessageBoxButtons.OKCancel,MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) != System.Windows.Forms.DialogResult.OK )
                    break;

                fixNumbers = true;
                DuplicateChannelNumbers = false;
            }
        }
        /// <summary>
        /// Capitalises the first letter, or with commasep the first letter of each comma-separated
        /// part. An empty part between commas stays empty.
        /// </summary>
        string FirstToUpper(string input,bool commasep) {
            if (input.Length > 0) {
                if (commasep) {
                    string[] words = input.Split(",".ToCharArray());
                    string newname = "";
                    foreach (string s in words) {
                        // Each part gets a comma appended and the outer commas are trimmed
                        // afterwards, so news,,sport gives News,,Sport while a leading or trailing
                        // empty part is dropped: ,news gives News.
                        string newword = (s.Length > 0 ? s.Substring(0, 1).ToUpper() + s.Remove(0, 1) : s) + ",";
                        newname += newword;
                    }
                    newname = newname.Trim(",".ToCharArray());
                    return newname;
                } else {
                    return input.Substring(0, 1).ToUpper() + input.Remove(0, 1);
                }
            }   
            
            return input;
        }
    }
}
