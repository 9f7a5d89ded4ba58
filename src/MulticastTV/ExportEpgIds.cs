/*
 * Writes an XML document with a tv root and one channel element for each channel row that has an
 * EPG id, carrying the id, the logo and the display name.
 */
using System.Text;
using System.Xml;
using System.Data;

namespace MulticastTV
{
    class ExportEpgIds
    {
        public void Start(string file)
        {
            XmlTextWriter textWritter = new XmlTextWriter(file, Encoding.UTF8);
            textWritter.Formatting = Formatting.Indented;
            // Columns are read by position (2 name, 5 EPG id, 6 logo) from the default view, so
            // whatever sort or filter that view holds decides which rows appear and in what order.
            DataView dw = ChannelTable.Data.Tables["Channels"].DefaultView;

            textWritter.WriteStartDocument();
            textWritter.WriteStartElement("tv");
            textWritter.WriteAttributeString("generator-info-name", "McTV playlist creator");

            string epgid, name, logo;
            foreach (DataRowView dr in dw)
            {
                name = dr[2].ToString();
                epgid = dr[5].ToString();
                logo = dr[6].ToString();

                // Rows with an empty EPG id are skipped; the logoid attribute is still written
                // when the logo is empty.
                if (!string.IsNullOrEmpty(epgid))
                {
                    textWritter.WriteStartElement("channel");
                    textWritter.WriteAttributeString("id", epgid);
                    textWritter.WriteAttributeString("logoid", logo);

                    textWritter.WriteStartElement("display-name");
                    textWritter.WriteString(name);
                    textWritter.WriteEndElement();

                    textWritter.WriteEndElement();
                }
            }

            textWritter.WriteEndElement();
            textWritter.WriteEndDocument();
            textWritter.Close();
        }
    }
}
