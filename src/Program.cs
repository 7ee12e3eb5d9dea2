using CefSharp;
using System;
using System.Windows.Forms;
using ZimbraClient.Forms;

namespace ZimbraClient
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Cef.Initialize(new CefSettings());
            Application.Run(new FrmBrowser(new Zimbra().ZimbraURL));
            Cef.Shutdown();
        }
    }
}
