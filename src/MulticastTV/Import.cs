/*
 * Reads a channel list file into a fresh DataTable of nine columns, choosing the reader by file
 * extension: XLS and CSV go to ImportFromExcelAndCsv, while M3U, XSPF and JS files are parsed
 * here. Every reader here adds rows as positional object arrays in the column order Channel, Name,
 * Group, Locked, MIP, MIPprefix, Lang, EpgId, Logo. MIP is the address after its scheme and
 * MIPprefix the part that splitAddress cut off. The XSPF helpers share one forward-only
 * XmlTextReader: each reads until its own end element and returns, so its caller resumes right
 * after that element.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Text.RegularExpressions;

namespace MulticastTV {
    public static class Import {
        static char[] semicolonDelimiter = { ';' };
        static char[] commaDelimiter = { ',' };
        static char[] colonDelimiter = { ':' };
        static char[] dashDelimiter = { '-' };
        static char[] atDelimiter = { '@' };

        public static DataTable FromFile(string file, ref bool NeedsAdditionalInfo) {
            // A fresh table is built on every call; an unknown extension returns it empty and
            // leaves NeedsAdditionalInfo as the caller passed it.
            DataTable dt = new DataTable();

            dt.Columns.Add("Channel", typeof(Int32));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Group", typeof(string));
            dt.Columns.Add("Locked", typeof(string));
            dt.Columns.Add("MIP", typeof(string));
            dt.Columns.Add("MIPprefix", typeof(string));

            DataColumn LangColumn = new DataColumn();
            LangColumn.DataType = System.Type.GetType("System.String");
            LangColumn.ColumnName = "Lang";
            LangColumn.ReadOnly = false;
            LangColumn.Unique = false;
            LangColumn.DefaultValue = "";
            dt.Columns.Add(LangColumn);

            DataColumn EpgIdColumn = new DataColumn();
            EpgIdColumn.DataType = System.Type.GetType("System.String");
            EpgIdColumn.ColumnName = "EpgId";
            EpgIdColumn.ReadOnly = false;
            EpgIdColumn.Unique = false;
            EpgIdColumn.DefaultValue = "";
            dt.Columns.Add(EpgIdColumn);

            DataColumn LogoColumn = new DataColumn();
            LogoColumn.DataType = System.Type.GetType("System.String");
            LogoColumn.ColumnName = "Logo";
            LogoColumn.ReadOnly = false;
            LogoColumn.Unique = false;
            LogoColumn.DefaultValue = "";
            dt.Columns.Add(LogoColumn);


            // GetExtension keeps the dot and ToUpper makes the match case-insensitive, so list.m3u
            // and LIST.M3U take the same branch.
            string ext = Path.GetExtension(file).ToUpper();

            // The M3U and XSPF branches first set NeedsAdditionalInfo, and their parsers clear it
            // through the ref argument when the file carries extended info; the other formats
            // always carry it.
            if (ext == ".XLS") {
                NeedsAdditionalInfo = false;
                ImportFromExcelAndCsv ifecexcel = new ImportFromExcelAndCsv(file);
                dt = ifecexcel.FromExcel(dt,true);
            } else if (ext == ".CSV") {
                NeedsAdditionalInfo = false;
                ImportFromExcelAndCsv ifeccsv = new ImportFromExcelAndCsv(file);
                dt = ifeccsv.fromCsv(dt);
            } else if (ext == ".M3U") {
                NeedsAdditionalInfo = true;
                FillDtFromM3u(file, dt, ref NeedsAdditionalInfo);
            } else if (ext == ".XSPF") {
                NeedsAdditionalInfo = true;
                FillDtFromXspf(file, dt, ref NeedsAdditionalInfo);
            } else if (ext == ".JS") {
                NeedsAdditionalInfo = false;
                FillDtFromSimplicityJs(file, dt);
            } 
            return dt;
        }

        /// <summary>
        /// If constructing the reader throws, the method returns with no rows added.
        /// </summary>
        static void FillDtFromXspf(string file, DataTable dt, ref bool NeedsAdditionalInfo) {
            XmlTextReader textReader = null;
            try {
                textReader = new XmlTextReader(file);
            } catch {
                return;
            }

            while (textReader.Read()) {
                XmlNodeType nType = textReader.NodeType;

                // if node type is an element
                if (nType == XmlNodeType.Element) {
                    // Group tagging from a playlist-level extension can only reach rows that
                    // already exist, so it works when trackList comes before that extension; an
                    // extension placed earlier groups nothing.
                    if (textReader.Name == "trackList") {
                     
                        parseXspfTrackList(textReader,dt,ref NeedsAdditionalInfo);

                    } else if (textReader.Name == "extension") {

                        // This ExtensionData is thrown away afterwards; the playlist-level
                        // extension matters only for the groups it writes into dt and for
                        // NeedsAdditionalInfo.
                        ExtensionData ed = new ExtensionData();
                        parseExtensions(textReader,ed,dt,ref NeedsAdditionalInfo);
                    }
                }
            }
            textReader.Close();
        }

        static void parseXspfTrackList(XmlTextReader textReader, DataTable dt, ref bool NeedsAdditionalInfo) {
           
            // Counts tracks in document order, so a track with no number of its own gets its
            // position, starting at 1.
            int counter = 0;
            while (textReader.Read()) {
                switch (textReader.NodeType) {
                    case XmlNodeType.Element:

                        if (textReader.Name == "track") {
                            parseXspfTrack(textReader, dt, ref counter, ref NeedsAdditionalInfo);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (textReader.Name == "trackList") {
                            return;
                        } 
                        break;
                }
            }
        }

        /// <summary>
        /// The channel number comes from the extension first, then trackNum, then position. A third
        /// track with trackNum 12 and vlc:id 7 gets 7 whichever element comes first, because the
        /// extension overwrites ed.num and, once parsed, makes later trackNum elements be skipped.
        /// </summary>
        static void parseXspfTrack(XmlTextReader textReader, DataTable dt, ref int counter, ref bool NeedsAdditionalInfo) {
                        
            string Address = "", Name = "";
            ExtensionData ed = new ExtensionData();

            counter = counter + 1;
            ed.num = counter;
            bool HaveExtendedInfo = false;

            while (textReader.Read()) { 
                switch (textReader.NodeType) {
                    case XmlNodeType.Element:

                        if (textReader.Name == "location") {
                            textReader.Read();
                            Address = textReader.Value;
                        } else if (textReader.Name == "title") {
                            textReader.Read();
                            Name = textReader.Value;
                        } else if (textReader.Name == "trackNum" && !HaveExtendedInfo) {     // in case they named the channel number the tracknum tag
                            textReader.Read();
                            // A non-numeric trackNum makes TryParse write 0 into ed.num.
                            int.TryParse(textReader.Value, out ed.num);
                            
                        } else if (textReader.Name == "extension") {
                            
                            parseExtensions(textReader, ed, dt, ref NeedsAdditionalInfo);

                            if (ed.hasChanNumInfo) 
                                HaveExtendedInfo = true;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (textReader.Name == "track") {
                            string IPprefix = "";

                            // A track whose location is missing or has nothing after the scheme
                            // adds no row, but it has still used up its counter value.
                            string IP = splitAddress(Address,out IPprefix);
                            if ( IP != String.Empty) 
                                dt.Rows.Add(new object[] { ed.num, Name, ed.group, false, IP, IPprefix, ed.lang,ed.epgid,ed.logo});
                            return;
                        }
                        break;
                }
            } 
        }

        static void parseExtensions(XmlTextReader textReader, ExtensionData ed, DataTable dt, ref bool NeedsAdditionalInfo) {
            // The reader walks the extension element's attributes, and only the application
            // attribute selects a parser; with an unknown value the extension's children are left
            // to the caller's loop.
            while (textReader.MoveToNextAttribute()) {
                if (textReader.Name == "application") {
                    if (textReader.Value == "http://www.videolan.org/vlc/playlist/0") {
                       
                        parseVLCExtension(textReader, ed, dt, ref NeedsAdditionalInfo);
                    
                    } else if (textReader.Value == "http://playlist-tools.example") {

                        // The other application value selects the element-per-field parser below.
                        parseMulticastTVExtension(textReader, ed);
                        NeedsAdditionalInfo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the extension's children until &lt;/extension&gt;: vlc:id gives the channel number
        /// and a vlc:node tree supplies groups.
        /// </summary>
        static void parseVLCExtension(XmlTextReader textReader, ExtensionData ed, DataTable dt, ref bool NeedsAdditionalInfo) {

            // this is the "extension" tag

            while (textReader.Read()) {

                switch (textReader.NodeType) {
                    case XmlNodeType.Element:

                        if (textReader.Name == "vlc:id") {
                            textReader.Read();

                            // On a failed parse TryParse writes 0 to ed.num and hasChanNumInfo
                            // stays false, so a later trackNum can still set the number.
                            if (int.TryParse(textReader.Value, out ed.num))
                                ed.hasChanNumInfo = true;

                        } else if (textReader.Name == "vlc:node") {

                            parseVLCNodes(textReader, dt);
                            NeedsAdditionalInfo = false;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (textReader.Name == "extension") {
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each titled vlc:node names a group. Nested nodes recurse and return at their own
        /// &lt;/vlc:node&gt;, so items in an inner node receive only the inner title. A node
        /// without a title attribute returns at once and leaves its children to the caller's loop.
        /// </summary>
        static void parseVLCNodes(XmlTextReader textReader, DataTable dt) {
            while (textReader.MoveToNextAttribute()) {
                if (textReader.Name == "title") {      // this is the group the channel belongs to 
                    string group = textReader.Value;

                    while (textReader.Read()) {
                        switch (textReader.NodeType) {

                            case XmlNodeType.Element:

                                if (textReader.Name == "vlc:node") {
                                    parseVLCNodes(textReader, dt);
                                } else if (textReader.Name == "vlc:item") {
                                    updateGroupsFromVlcNodes(textReader, group, dt);
                                }
                                break;

                            case XmlNodeType.EndElement:
                                if (textReader.Name == "vlc:node") {
                                    
                                    return;
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches the item's tid against each row's Channel number as text and updates only the
        /// first row found.
        /// </summary>
        static void updateGroupsFromVlcNodes(XmlTextReader textReader, string group, DataTable dt) {
            while (textReader.MoveToNextAttribute()) {
                if (textReader.Name == "tid") {
                    string tid = textReader.Value;
                    foreach (DataRow dr in dt.Rows) {
                        if (dr["Channel"].ToString() == tid) {

                            // The group is joined to the row's comma list unless the list already
                            // holds it.
                            if (Array.IndexOf(((string)dr["Group"]).Split(",".ToCharArray()), group) == -1) {
                                // Starting from an empty Group, News gives ",News", trimmed to
                                // News; then Sport gives News,Sport, and News again leaves it
                                // unchanged.
                                dr["Group"] = ((string)dr["Group"] + "," + group).TrimStart(",".ToCharArray());
                            } 
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fields arrive as child elements until &lt;/extension&gt;, and each Read after a start
        /// tag moves onto its text; a chan value that fails to parse sets ed.num to 0 and leaves
        /// hasChanNumInfo false.
        /// </summary>
        static void parseMulticastTVExtension(XmlTextReader textReader, ExtensionData ed) {
            while (textReader.Read()) {
                switch (textReader.NodeType) {

                    case XmlNodeType.Element:
                        if (textReader.Name == "MulticastTV:group") {
                            textReader.Read();
                            ed.group = textReader.Value;
                        } else if (textReader.Name == "MulticastTV:lang") {
                            textReader.Read();
                            ed.lang = textReader.Value;
                        } else if (textReader.Name == "MulticastTV:chan") {
                            textReader.Read();
                            if (int.TryParse(textReader.Value, out ed.num))
                                ed.hasChanNumInfo = true;

                        } else if (textReader.Name == "MulticastTV:epgid") {
                            textReader.Read();
                            ed.epgid = textReader.Value;
                        } else if (textReader.Name == "MulticastTV:logo") {
                            textReader.Read();
                            ed.logo = textReader.Value;
                        } 
                        break;

                    case XmlNodeType.EndElement:
                        if (textReader.Name == "extension") {
                            return;
                        }
                        break;
                }
            } 
        }
    
        /// <summary>
        /// Reads the M3U line by line, keeping the fields of pending directives until an address
        /// line completes a row. After that row the per-entry fields are cleared, and the next
        /// default number is the last number plus one. The first line must start with #EXTM3U or
        /// nothing is read. Lines are classified by the text before the first colon, so
        /// #EXTINF:0,News is keyed #EXTINF; a line not starting with # is treated as an address,
        /// and other directive keys are ignored.
        /// </summary>
        static void FillDtFromM3u(string file, DataTable dt, ref bool NeedsAdditionalInfo) {
            bool UseChanNumFromTags = false;        //this will be set to true if all #EXTINF tags have channel numbers in them
            string line;
            int lastchannel = 0, channel = 1;
            string title = "";
            string group = "";
            string locked = "0";
            
            string lang = "";
            string epgid = "";
            string logo = "";
            int trackNum = 0;

            StreamReader sr = File.OpenText(file);
            line = sr.ReadLine();
            if (line == null || !line.StartsWith("#EXTM3U")) {    // not our file type
                sr.Close();
                return;
            }
            line = sr.ReadLine();

            while (line != null) {

                if (line.Length == 0) {
                    line = sr.ReadLine();
                    continue;
                }

                string splitlinefirst = "";

                if(line.StartsWith("#") && line.Contains(":")){
                    splitlinefirst = line.Split(":".ToCharArray())[0];
                }

                
                switch (splitlinefirst) {

                    case "#EXTINF":

                        channel = lastchannel + 1;
                        int chNum = 0;

                        title = line.Substring(line.IndexOf(",") + 1);

                        // Whether numbers come from titles is decided on the first #EXTINF only: a
                        // title like 12 - News turns it on, and any later title without a leading
                        // number turns it off for the rest of the file.
                        if (trackNum == 0) {
                            if (title.Contains("-") && int.TryParse(title.Split(dashDelimiter,2)[0].Trim(), out chNum)) {
                                UseChanNumFromTags = true;
                            }
                        }

                        if (UseChanNumFromTags) {
                            if (int.TryParse(title.Split(dashDelimiter, 2)[0].Trim(), out chNum)) {
                                // Split with count 2 cuts at the first dash only, so 5 - News -
                                // Late leaves " News - Late", trimmed to News - Late below.
                                title = title.Split(dashDelimiter,2)[1];     // remove channel number from name
                                channel = chNum;
                            }else{
                                UseChanNumFromTags = false;
                            }
                        
                        } else {

                            // get channel numbers from  #EXTINF tags - maybe not all have channel numbers - look for the first one
                            int chNumInd = line.IndexOf(":") +1;
                            int chNumEndInd = line.IndexOf(",");
                            int cchnum=0;
                            // Otherwise the number is read from the duration field between the
                            // colon and the first comma: #EXTINF:7,News gives channel 7, while 0
                            // keeps the running default.
                            if (int.TryParse(line.Substring(chNumInd, chNumEndInd - chNumInd), out cchnum) && cchnum != 0) {
                                channel = cchnum;
                            }
                        }
                        
                        title = title.Trim();
                       
                        trackNum++;
                        
                        break;

                    case "#EXTTV":

                        if(NeedsAdditionalInfo)
                            NeedsAdditionalInfo = false;

                        // Splitting with counts keeps colons inside the value and any semicolons
                        // after the third, so the optional fourth logo part can hold a URL.
                        string[] tvta = line.Split(":".ToCharArray(), 2)[1].Split(";".ToCharArray(), 4);
                    
                        group = tvta[0];
                        lang = tvta[1];
                        epgid = tvta[2];
                        if (tvta.Length == 4) {
                            logo = tvta[3];
                        }
                        break;

                    case "#EXTLOGO":

                        // Everything after the first colon is the logo, so a URL's own colons
                        // survive.
                        logo = line.Substring(line.IndexOf(':')+1);
                        break;

                    case "":        // IP address rows
                        string IPprefix = "";
                        string IP = splitAddress(line, out IPprefix);

                        if (IP != String.Empty) {
                            dt.Rows.Add(new object[] { channel, title, group, locked, IP, IPprefix, lang, epgid, logo });

                            // E.g. after a row numbered 12, an address with no #EXTINF of its own
                            // gets 13 and an empty title; the very first such address gets 1.
                            lastchannel = channel;
                            channel = lastchannel + 1;

                            title = "";
                            locked = "0";
                            // Group, language, EPG id and logo are cleared, so an #EXTTV applies
                            // only to the next address.
                            group = "";

                            epgid = "";
                            lang = "";
                            logo = "";
                        }
                        break;
                
                }

                line = sr.ReadLine(); 
            } // endwhile
            
            sr.Close();
        }
        
        /// <summary>
        /// Reads a JavaScript playlist. The first line starting with la or MctvRecSrvPlaylist is
        /// taken as one array literal, and each inner bracketed record becomes a row; if no such
        /// line exists the table stays empty.
        /// </summary>
        static void FillDtFromSimplicityJs(string file, DataTable dt) {
            string line;
            StreamReader sr = File.OpenText(file);
            
            while (true) {
                line = sr.ReadLine();
                if (line == null) {
                    sr.Close();
                    return;
                }
                if (line.StartsWith("la") || line.StartsWith("MctvRecSrvPlaylist")) break;
            }

            int t = line.IndexOf("=[");
            if (t != -1) {
                // Keeps the outer [ so that splitting on ] yields one piece per record plus
                // trailing pieces: =[[a],[b]]; gives [[a, ,[b, an empty piece and ;, and the loop
                // below skips the last two.
                line = line.Substring(t+1);
                string[] channels = line.Split("]".ToCharArray());
                int channelsAmount = channels.Length;
                char[] firstDelimiter = { ',', '[', ']' };
                char[] secondDelimiter = { '"' };

                for (int j = 0; j < System.Math.Max(0, channelsAmount - 2);j++) {
                    
                    // Trimming commas and brackets strips the record's leading ,[ or [[ before the
                    // fields are split on commas.
                    string[] fields = channels[j].Trim(firstDelimiter).Split(",".ToCharArray());
                    
                    Int32 channel = 0;
                    // Field 0 is not used; fields 1 to 7 are name, number, source IP, port, group,
                    // language and EPG id, each with surrounding double quotes trimmed, and an
                    // unparsable number becomes 0.
                    int.TryParse(fields[2].Trim(secondDelimiter), out channel);
                    string name = fields[1].Trim(secondDelimiter);
                    string SourceIP = fields[3].Trim(secondDelimiter);
                    string Port = fields[4].Trim(secondDelimiter);
                    string idsubscription = SourceIP + ":" + Port;
                    string group = fields[5].Trim(secondDelimiter);
                    string lang = fields[6].Trim(secondDelimiter);
                    string epgid = fields[7].Trim(secondDelimiter);
                    string logo = "";

                    dt.Rows.Add(new object[] { channel, name, group, false, idsubscription,"", lang, epgid, logo});
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Splits a stream URL into a scheme prefix, returned through prefix, and the address after
        /// it, which is the return value. Without any // the whole line is returned with an empty
        /// prefix, so an empty line returns the empty string that callers treat as no address.
        /// </summary>
        public static string splitAddress(string line,out string prefix) {
            prefix = "";

            int indtcp = line.LastIndexOf("//@");
            if (indtcp != -1) {
                indtcp = indtcp + 3;
                prefix = line.Substring(0, indtcp); // e.g.: "igmp://@"
            } else {
                indtcp = line.LastIndexOf("//");

                if (indtcp != -1) {
                    indtcp = indtcp + 2;
                    int found = line.IndexOf("@", System.Math.Max(0, indtcp));
                    if (found != -1) {
                        indtcp = found+1;
                    } else {
                        int j = line.IndexOf("/http/", indtcp);
                        int k = line.IndexOf("/udp/", indtcp);
                        if (j != -1) {
                            indtcp = j + 6;
                        } else if (k != -1) {
                            indtcp = k + 5;
                        }
                    }
                    prefix = line.Substring(0, indtcp); // any kind of "//" pefix - this is our best guess 
                } else {
                    indtcp = 0;
                }
            }

            return line.Substring(indtcp);
        }
    }
}
