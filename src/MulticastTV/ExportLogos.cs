/*
 * Writes an XML document with a tv root and one channel element for each channel row that has a
 * logo, carrying the logo, the EPG id and the display name.
 */
using System.Text;
using System.Xml;
using System.Data;

namespace MulticastTV
{
    class ExportLogos
    {
        public void Start(string file)
        {
            XmlTextWriter textWritter = new XmlTextWriter(file, Encoding.UTF8);
            textWritter.Formatting = Formatting.Indented;
            // Uses the same column positions as the EPG id export (2 name, 5 EPG id, 6 logo), and
            // the view's current sort and filter apply.
            DataView dw = ChannelTable.Data.Tables["Channels"].DefaultView;

            textWritter.WriteStartDocument();
            textWritter.WriteStartElement("tv");
            textWritter.WriteAttributeString("generator-info-name", "McTV playlist creator");

            string epgid, name, logo;
            foreach (DataRowView dr in dw)
            {
                name = dr[2].ToString();
                logo = dr[6].ToString();
                epgid = dr[5].ToString();

                // Only the logo decides inclusion; epgid is written even when empty, so that
                // attribute can appear with no value.
                if (!string.IsNullOrEmpty(logo))
                {
                    textWritter.WriteStartElement("channel");
                    textWritter.WriteAttributeString("logo", logo);
                    textWritter.WriteAttributeString("epgid", epgid);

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
