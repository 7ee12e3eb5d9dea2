using System.Windows.Forms;

namespace ZimbraClient.Forms
{
    partial class FrmDownloadManager
    {
        private ListView listDownloads;

        private void InitializeComponent()
        {
            listDownloads = new ListView();
            SuspendLayout();
            listDownloads.Dock = DockStyle.Fill;
            listDownloads.View = View.List;
            ClientSize = new System.Drawing.Size(450, 250);
            Controls.Add(listDownloads);
            Text = "Download";
            FormClosing += new FormClosingEventHandler(FrmDownloadManager_FormClosing);
            ResumeLayout(false);
        }
    }
}
