using CefSharp;
using ZimbraClient.Forms;

namespace ZimbraClient.BrowserHandler
{
    public class DownloadHandler : IDownloadHandler
    {
        private readonly FrmDownloadManager frmDownloadManager;

        public DownloadHandler(FrmDownloadManager frmDownloadManager)
        {
            this.frmDownloadManager = frmDownloadManager;
        }

        public void OnBeforeDownload(IWebBrowser browserControl, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            frmDownloadManager.ShowDownload(downloadItem);
            callback.Continue(downloadItem.SuggestedFileName, true);
        }

        public void OnDownloadUpdated(IWebBrowser browserControl, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback) =>
            frmDownloadManager.ShowDownload(downloadItem);
    }
}
