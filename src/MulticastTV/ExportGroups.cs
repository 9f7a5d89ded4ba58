/*
 * Writes an XML file of channel names with their group and audio text, one entry per distinct name
 * taken from the shared Channels table.
 */
using System;
using System.Threading;
using System.Data;

namespace MulticastTV {
    class ExportGroups {
        char[] plusdelimiter = { '+' };
        public void Start(string filename) {

            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Group", typeof(string));
            dt.Columns.Add("Audio", typeof(string));

            dt.Columns["Name"].DefaultValue = "";
            dt.Columns["Group"].DefaultValue = "";
            dt.Columns["Audio"].DefaultValue = "";

            dt.PrimaryKey = new DataColumn[1]{ dt.Columns["Name"]};
     
            // The table name follows the current culture's IETF tag, e.g. en-US, and WriteXml uses
            // it as the element name of each row.
            dt.TableName = Thread.CurrentThread.CurrentCulture.IetfLanguageTag;
            

            foreach (DataRow dr in ChannelTable.Data.Tables["Channels"].Rows) {
                
                DataRow drn = dt.NewRow();

                drn["Name"] = dr["Name"];
                drn["Group"] = dr["Group"];
                drn["Audio"] = dr["Audio"];

                // Names are compared trimmed and ignoring case, so " news" after "News" is skipped
                // and the first row's group and audio win; this also keeps Add from meeting a
                // duplicate on the Name key.
                bool Found = false;
                foreach (DataRow d in dt.Rows) {
                    if (string.Equals(d["Name"].ToString().Trim(), drn["Name"].ToString().Trim(), StringComparison.CurrentCultureIgnoreCase)) {
                        Found = true;
                        break;
                    }
                }

                if (!Found)
                    dt.Rows.Add(drn);
            }

            dt.WriteXml(filename);

        }
    }
}
