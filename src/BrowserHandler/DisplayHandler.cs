using CefSharp;
using System.Windows.Forms;

namespace ZimbraClient.BrowserHandler
{
    public class DisplayHandler : IDisplayHandler
    {
        private readonly NotifyIcon notifyIcon;

        public DisplayHandler(NotifyIcon notifyIcon)
        {
            this.notifyIcon = notifyIcon;
        }

        public void OnTitleChanged(IWebBrowser browserControl, TitleChangedEventArgs titleChangedArgs)
        {
            string title = titleChangedArgs.Title;
            notifyIcon.Text = title.Length > 63 ? title.Substring(0, 63) : title;
        }
    }
}
