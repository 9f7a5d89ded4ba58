namespace MctvPlaylistCreator
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.comboBoxExport = new System.Windows.Forms.ComboBox();
            this.buttonExport = new System.Windows.Forms.Button();
            this.labelIpPrefix = new System.Windows.Forms.Label();
            this.textBoxIpPrefix = new System.Windows.Forms.TextBox();
            this.labelPlaylistName = new System.Windows.Forms.Label();
            this.textBoxPlaylistName = new System.Windows.Forms.TextBox();
            this.labelRtspServer = new System.Windows.Forms.Label();
            this.textBoxRtspServer = new System.Windows.Forms.TextBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.buttonOpen);
            this.flowLayoutPanel1.Controls.Add(this.comboBoxExport);
            this.flowLayoutPanel1.Controls.Add(this.buttonExport);
            this.flowLayoutPanel1.Controls.Add(this.labelIpPrefix);
            this.flowLayoutPanel1.Controls.Add(this.textBoxIpPrefix);
            this.flowLayoutPanel1.Controls.Add(this.labelPlaylistName);
            this.flowLayoutPanel1.Controls.Add(this.textBoxPlaylistName);
            this.flowLayoutPanel1.Controls.Add(this.labelRtspServer);
            this.flowLayoutPanel1.Controls.Add(this.textBoxRtspServer);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonOpen
            // 
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Text = "Open...";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // comboBoxExport
            // 
            this.comboBoxExport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExport.Name = "comboBoxExport";
            this.comboBoxExport.Size = new System.Drawing.Size(260, 21);
            // 
            // buttonExport
            // 
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Text = "Export...";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // labelIpPrefix
            // 
            this.labelIpPrefix.AutoSize = true;
            this.labelIpPrefix.Name = "labelIpPrefix";
            this.labelIpPrefix.Text = "IP prefix:";
            // 
            // textBoxIpPrefix
            // 
            this.textBoxIpPrefix.Name = "textBoxIpPrefix";
            // 
            // labelPlaylistName
            // 
            this.labelPlaylistName.AutoSize = true;
            this.labelPlaylistName.Name = "labelPlaylistName";
            this.labelPlaylistName.Text = "Playlist name:";
            // 
            // textBoxPlaylistName
            // 
            this.textBoxPlaylistName.Name = "textBoxPlaylistName";
            // 
            // labelRtspServer
            // 
            this.labelRtspServer.AutoSize = true;
            this.labelRtspServer.Name = "labelRtspServer";
            this.labelRtspServer.Text = "RTSP server:";
            // 
            // textBoxRtspServer
            // 
            this.textBoxRtspServer.Name = "textBoxRtspServer";
            // 
            // dataGridView1
            // 
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(900, 500);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "Form1";
            this.Text = "Playlist Creator";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.ComboBox comboBoxExport;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Label labelIpPrefix;
        private System.Windows.Forms.TextBox textBoxIpPrefix;
        private System.Windows.Forms.Label labelPlaylistName;
        private System.Windows.Forms.TextBox textBoxPlaylistName;
        private System.Windows.Forms.Label labelRtspServer;
        private System.Windows.Forms.TextBox textBoxRtspServer;
        private System.Windows.Forms.DataGridView dataGridView1;
    }
}
