using CefSharp;
using System;
using System.Windows.Forms;

namespace ZimbraClient.Forms
{
    public partial class FrmDownloadManager : Form
    {
        public FrmDownloadManager()
        {
            InitializeComponent();
            CreateHandle();
        }

        public void ShowDownload(DownloadItem item)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<DownloadItem>(ShowDownload), item);
                return;
            }

            ListViewItem row = listDownloads.Items[item.Id.ToString()] ?? listDownloads.Items.Add(item.Id.ToString(), "", 0);
            row.Text = item.SuggestedFileName + "  " + (item.IsComplete ? "Completato" : item.PercentComplete + "%");
            Show();
        }

        private void FrmDownloadManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            Hide();
        }
    }
}
