/*
 * Writes the channel table as an XSPF playlist in channel order, one track per row with location,
 * title and a running track number. The extension argument picks extra data: 0 writes the
 * MulticastTV and vlc track extensions plus the vlc group nodes, 1 only the vlc parts, 2 only the
 * MulticastTV extension, and any other value none. While tracks are written, channel numbers are
 * gathered per group into Node objects that createVlcNodesExtension writes after the track list.
 * EnsureUniqueChanNumbers runs first because the vlc ids and node items both carry the channel
 * number.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;

namespace MulticastTV
{
    static class ExportToXspf
    {
        public static void Start(string file, string IpPrefix, int extension)
        {
            // Trimmed as in the M3U and PLS exports, so a prefix of only spaces keeps the scheme.
            IpPrefix = IpPrefix.Trim();
            DataView dw = ChannelTable.Data.Tables["Channels"].DefaultView;
            dw.Sort = "Chan";
            // Runs after sorting so each number is raised above the one before it; the new numbers
            // are written back into the table rows.
            EnsureUniqueChanNumbers(dw);

            // Group nodes in first-seen order, each holding channel numbers as strings in row
            // order.
            List<Node> nodeList = new List<Node>();
            XmlTextWriter textWritter = new XmlTextWriter(file, System.Text.Encoding.UTF8);
            textWritter.Formatting = Formatting.Indented;

            textWritter.WriteStartDocument();
            textWritter.WriteStartElement("playlist", "http://xspf.org/ns/0/");
            textWritter.WriteAttributeString("version", "1");
            textWritter.WriteAttributeString("xmlns:vlc", "http://www.videolan.org/vlc/playlist/0");
            textWritter.WriteAttributeString("xmlns:MulticastTV", "http://playlist-tools.example");

            textWritter.WriteStartElement("date");
            // Local time with its UTC offset, in XML date-time form.
            textWritter.WriteString(XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
            textWritter.WriteEndElement();

            textWritter.WriteStartElement("creator");
            textWritter.WriteString("MulticastTV Playlist Editor");
            textWritter.WriteEndElement();

            textWritter.WriteStartElement("info");
            textWritter.WriteString("http://playlist-tools.example");
            textWritter.WriteEndElement();

            textWritter.WriteStartElement("trackList");

            // Counts written rows from 1, independent of the channel number.
            int entryNum = 1;
            foreach (DataRowView dr in dw)
            {
                string addr = dr[0].ToString();
                int chan = (int)dr[1];
                string name = dr[2].ToString();
                // Only the first language before a comma is kept, while the group column is
                // written whole and split below.
                string lang = dr[4].ToString().Split(",".ToCharArray())[0];
                string group = dr[3].ToString();
                string epgId = dr[5].ToString();
                string logo = dr[6].ToString();

                // A row listing several groups, such as News,Sport, is added to each node; empty
                // parts between commas give a node with an empty title.
                if (group != "")
                {
                    string[] groups = group.Split(",".ToCharArray());
                    for (int i = 0; i < groups.Length; i++)
                    {
                        string grp = groups[i];
                        // Linear search by exact, case-sensitive group name; -1 means a new node
                        // is created with this channel as its first entry.
                        int nodeListIdx = nodeList.FindIndex(
                                                delegate (Node n)
                                                {
                                                    return n.Group == grp;
                                                }
                                             );

                        if (nodeListIdx == -1)
                        {
                            Node n = new Node(grp);
                            n.Channels.Add(chan.ToString());
                            nodeList.Add(n);
                        }
                        else
                            nodeList[nodeListIdx].Channels.Add(chan.ToString());
                    }
                }

                textWritter.WriteStartElement("track");

                    textWritter.WriteStartElement("location");
                        if (dr["RTP"].ToString() == "Y")
                        {
                            if (IpPrefix == "")
                                textWritter.WriteString("rtp://@" + addr);
                            else
                                textWritter.WriteString(IpPrefix + addr);
                        }
                        else
                        {
                            if (IpPrefix == "")
                                textWritter.WriteString("udp://@" + addr);
                            else
                                textWritter.WriteString(IpPrefix + addr);
                        }
                    textWritter.WriteEndElement();

                    textWritter.WriteStartElement("title");
                        textWritter.WriteString(name);
                    textWritter.WriteEndElement();

                    textWritter.WriteStartElement("trackNum");
                        textWritter.WriteString(entryNum.ToString());
                    textWritter.WriteEndElement();

                    if ((extension == 0) || (extension == 2))
                    {
                        textWritter.WriteStartElement("extension");
                        textWritter.WriteAttributeString("application", "http://playlist-tools.example");

                        textWritter.WriteStartElement("MulticastTV:chan");
                            textWritter.WriteString(chan.ToString());
                        textWritter.WriteEndElement();

                        // Group, language, EPG id and logo elements are left out when empty, while
                        // chan is always written.
                        if (group != "")
                        {
                            textWritter.WriteStartElement("MulticastTV:group");
                                textWritter.WriteString(group);
                            textWritter.WriteEndElement();
                        }
                        if (lang != "")
                        {
                            textWritter.WriteStartElement("MulticastTV:lang");
                                textWritter.WriteString(lang);
                            textWritter.WriteEndElement();
                        }
                        if (epgId != "")
                        {
                            textWritter.WriteStartElement("MulticastTV:epgid");
                            textWritter.WriteString(epgId);
                            textWritter.WriteEndElement();
                        }
                        if (logo != "")
                        {
                            textWritter.WriteStartElement("MulticastTV:logo");
                            textWritter.WriteString(logo);
                            textWritter.WriteEndElement();
                        }

                        textWritter.WriteEndElement();
                    }

                    if ((extension == 0) || (extension == 1))
                    {
                        textWritter.WriteStartElement("extension");
                        textWritter.WriteAttributeString("application", "http://www.videolan.org/vlc/playlist/0");

                            // The same channel number is later written as tid in the group nodes.
                            textWritter.WriteStartElement("vlc:id");
                                textWritter.WriteString(chan.ToString());
                            textWritter.WriteEndElement();

                        textWritter.WriteEndElement();
                    }

                textWritter.WriteEndElement();

                entryNum++;
            }

            textWritter.WriteEndElement();
            
            // Written after the track list closes but still inside the playlist root.
            if ((extension == 0) || (extension == 1))
                createVlcNodesExtension(textWritter, nodeList);

            textWritter.WriteEndElement();
            textWritter.WriteEndDocument();

            textWritter.Close();
        }

        /// <summary>
        /// EnsureUniqueChanNumbers
        /// should not have a following item lower than or equal to previous one.
        /// It will change the Channel number to the next value.
        /// </summary>
        public static void EnsureUniqueChanNumbers(DataView dw)
        {
            // Walks the view in its current order and raises any number not above the previous one
            // to previous + 1, so 3, 3, 2, 7 becomes 3, 4, 5, 7, and a first value of 0 or below
            // becomes 1.
            int prevValue = 0;
            foreach (DataRowView dr in dw)
            {
                if ((int)dr["Chan"] <= prevValue)
                {
                    dr["Chan"] = prevValue + 1;
                }
                prevValue = (int)dr["Chan"];
            }
        }

        private static void createVlcNodesExtension(XmlTextWriter textWritter, List<Node> list)
        {
            // With no grouped rows nothing is written; otherwise one vlc:node per group holds a
            // vlc:item per channel number.
            if (list.Count > 0)
            {
                textWritter.WriteStartElement("extension");
                textWritter.WriteAttributeString("application", "http://www.videolan.org/vlc/playlist/0");

                foreach (Node n in list)
                {
                    textWritter.WriteStartElement("vlc:node");
                    textWritter.WriteAttributeString("title", n.Group);

                    foreach (string chan in n.Channels)
                    {
                        textWritter.WriteStartElement("vlc:item");
                        textWritter.WriteAttributeString("tid", chan);
                        textWritter.WriteEndElement();
                    }

                    textWritter.WriteEndElement();
                }

                textWritter.WriteEndElement();
            }
        }
    }
}
