using System;
using System.Data;
using System.Windows.Forms;
using MulticastTV;

namespace MctvPlaylistCreator
{
    /// <summary>
    /// Main window: an editable grid over the shared Channels table, Open to import a playlist
    /// into it, and Export to write it in the format chosen in the combo box.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The export formats, in the order ExportPlaylist dispatches on.
        /// </summary>
        static readonly string[] exportNames = {
            "M3U", "M3U, number in title", "M3U with #EXTTV", "M3U with #EXTTV (Tano)", "M3U UDP relay",
            "PLS", "XSPF (both extensions)", "XSPF (VLC extension)", "XSPF (MulticastTV extension)",
            "CSV", "Simplicity JS", "Simplicity JS (recording server)", "Set-top box channel list",
            "VLM commands", "VLM RTSP playlist", "EPG ids", "Logos", "Groups", "Names" };

        public Form1()
        {
            InitializeComponent();
            // A view of its own, so the grid's pending new row stays out of the default view
            // that the exporters write.
            dataGridView1.DataSource = new DataView(ChannelTable.Data.Tables["Channels"]);

            for (int i = 0; i < exportNames.Length; i++)
                comboBoxExport.Items.Add(new ComboBoxItem(exportNames[i], i));
            comboBoxExport.DisplayMember = "Name";
            comboBoxExport.SelectedIndex = 0;
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Playlists (*.m3u;*.xspf;*.js;*.csv;*.xls)|*.m3u;*.xspf;*.js;*.csv;*.xls|All files (*.*)|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
                OpenPlaylist(ofd.FileName);
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == DialogResult.OK)
                ExportPlaylist(((ComboBoxItem)comboBoxExport.SelectedItem).Index, sfd.FileName);
        }

        /// <summary>
        /// Replaces the Channels table with the imported rows. Ip is the table's key, so a row
        /// whose address is already in the table is skipped.
        /// </summary>
        public void OpenPlaylist(string file)
        {
            bool NeedsAdditionalInfo = true;
            DataTable imported = Import.FromFile(file, ref NeedsAdditionalInfo);
            DataTable t = ChannelTable.Data.Tables["Channels"];
            t.Clear();

            foreach (DataRow dr in imported.Rows)
            {
                if (t.Rows.Find(dr["MIP"]) != null)
                    continue;

                DataRow row = t.NewRow();
                row["Ip"] = dr["MIP"];
                row["Chan"] = dr["Channel"];
                row["Name"] = dr["Name"];
                row["Group"] = dr["Group"];
                row["Audio"] = dr["Lang"];
                row["EpgId"] = dr["EpgId"];
                row["Logo"] = dr["Logo"];
                if (dr["MIPprefix"].ToString().StartsWith("rtp", StringComparison.OrdinalIgnoreCase))
                    row["RTP"] = "Y";
                t.Rows.Add(row);
            }
            // Bound anew: Mono's grid loses track of rows added to the view it shows.
            dataGridView1.DataSource = new DataView(t);
        }

        /// <summary>
        /// Writes the Channels table to the file with the exporter at the given combo box index.
        /// </summary>
        public void ExportPlaylist(int format, string file)
        {
            switch (format)
            {
                case 0: ExportToM3U.Start(file, false, textBoxIpPrefix.Text); break;
                case 1: ExportToM3U.Start(file, true, textBoxIpPrefix.Text); break;
                case 2: new ExportToM3uTano().Start(file, textBoxPlaylistName.Text, false); break;
                case 3: new ExportToM3uTano().Start(file, textBoxPlaylistName.Text, true); break;
                case 4: new ExportToM3UUdpRelay().Start(file); break;
                case 5: ExportToPLS.Start(file, textBoxIpPrefix.Text); break;
                case 6: ExportToXspf.Start(file, textBoxIpPrefix.Text, 0); break;
                case 7: ExportToXspf.Start(file, textBoxIpPrefix.Text, 1); break;
                case 8: ExportToXspf.Start(file, textBoxIpPrefix.Text, 2); break;
                case 9: new ExportToCSV().Start(file); break;
                case 10: ExportToSimplicityJs.Start(file, false); break;
                case 11: ExportToSimplicityJs.Start(file, true); break;
                case 12: ExportToSiolBox.Start(file); break;
                case 13: new ExportToVLM().Vlm(file); break;
                case 14: new ExportToVLM().M3u(file, textBoxRtspServer.Text); break;
                case 15: new ExportEpgIds().Start(file); break;
                case 16: new ExportLogos().Start(file); break;
                case 17: new ExportGroups().Start(file); break;
                case 18: ExportNames.Start(file); break;
            }
        }
    }
}
