// Stand-in for Autoupdater.NET.Official (not served). Appcast: <item><version/><url/></item>, http or file.
using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public delegate void CheckForUpdateEventHandler(UpdateInfoEventArgs args);

    public class UpdateInfoEventArgs : EventArgs
    {
        public bool IsUpdateAvailable;
        public Version CurrentVersion;
        public string DownloadURL;
    }

    public static class AutoUpdater
    {
        private static UpdateInfoEventArgs lastArgs;
        public static bool RunUpdateAsAdmin = true;
        public static event CheckForUpdateEventHandler CheckForUpdateEvent;

        public static void Start(string appCast)
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            Version installed = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version();
            Task.Run(() =>
            {
                UpdateInfoEventArgs args = null;
                try
                {
                    XElement item = XElement.Parse(new WebClient().DownloadString(appCast));
                    Version version = new Version((string)item.Element("version"));
                    args = new UpdateInfoEventArgs
                    {
                        IsUpdateAvailable = version > installed,
                        CurrentVersion = version,
                        DownloadURL = (string)item.Element("url")
                    };
                }
                catch (Exception)
                {
                }
                context.Post(state => CheckForUpdateEvent?.Invoke(lastArgs = args), null);
            });
        }

        public static void ShowUpdateForm()
        {
            if (MessageBox.Show("È disponibile la versione " + lastArgs.CurrentVersion + ". Scaricarla ora?", "Aggiornamento",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                Process.Start(lastArgs.DownloadURL);
        }
    }
}
