using CefSharp;
using CefSharp.WinForms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using ZimbraClient.Forms;
using ZimbraClient.Properties;
using ZimbraClient.Utils;

namespace ZimbraClient.Tests
{
    public class ZimbraClientTests : IBeforeDownloadCallback, IRequest, IMenuModel
    {
        private static readonly string bin = AppDomain.CurrentDomain.BaseDirectory + "/", mailbox = Path.GetTempFileName();
        private static readonly Control uiThread;
        private readonly List<object> calls = new List<object>();
        private FrmBrowser form;
        private ChromiumWebBrowser browser;

        static ZimbraClientTests()
        {
            // FrmBrowser's tray icon is the file named after the domain.
            File.Copy(bin + "ZimbraClient.exe", bin + AppDomain.CurrentDomain.FriendlyName, true);
            Process server = Process.Start("python3", bin + "../../../../stubs/mailserver.py 18025 " + mailbox);
            AppDomain.CurrentDomain.DomainUnload += (s, e) => server.Kill();
            // Mono's WinForms synchronization context posts to the thread that made it first.
            Form ui = null;
            new Thread(() => Application.Run(ui = new Form())) { IsBackground = true }.Start();
            SpinWait.SpinUntil(() => ui?.IsHandleCreated == true);
            uiThread = ui;
            Thread.Sleep(1000);
        }

        public ZimbraClientTests()
        {
            File.Copy(bin + "../../../../stubs/mailbox.json", mailbox, true);
            Settings.Default.ZimbraURL = "http://127.0.0.1:18025";
            Settings.Default.Username = "mario@example.com";
            Settings.Default.Password = "segreta";
            Settings.Default.spellcheck_dictionaries = "it-IT";
        }

        string IRequest.Url => Settings.Default.ZimbraURL + "/h/";

        private NotifyIcon Tray => Get<NotifyIcon>(form, "notifyIcon");

        void IBeforeDownloadCallback.Continue(string downloadPath, bool showDialog) => calls.Add(downloadPath + showDialog);

        bool IMenuModel.Remove(CefMenuCommand commandId)
        {
            calls.Add(commandId);
            return true;
        }

        private void Run(Action test) => uiThread.Invoke(new Action(() =>
        {
            Cef.Initialize(new CefSettings());
            Cef.GetGlobalCookieManager().DeleteCookies(null, null);
            using (form = new FrmBrowser(new Zimbra().ZimbraURL))
            {
                form.Show();
                browser = form.Controls.OfType<ChromiumWebBrowser>().Single();
                WaitFor(() => browser.Text.Contains("ZM_AUTH_TOKEN"));
                Assert.Matches(@"^Indirizzo: http://127.0.0.1:18025\nCookie: ZM_AUTH_TOKEN=\w{32}\n.*spellchecking=True; .*=\[it-IT\]$", browser.Text);
                test();
            }
        }));

        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < 500, "tempo scaduto");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        private void Click(string item, Action<FrmSettings> inDialog = null)
        {
            if (inDialog != null)
                form.BeginInvoke(new Action(() => inDialog(Application.OpenForms.OfType<FrmSettings>().Single())));
            Get<ToolStripMenuItem>(form, item + "ToolStripMenuItem").PerformClick();
        }

        [Fact]
        public void UpdateCheckWarnsWithoutAppcastTellsWhenNothingIsNewerAndEsciCloses()
        {
            File.Delete(bin + "appcast.xml");
            Settings.Default.UpdateURL = bin + "appcast.xml";
            Run(() =>
            {
                WaitFor(() => Tray.BalloonTipTitle == "Verifica aggiornamenti fallita");
                File.WriteAllText(bin + "appcast.xml", "<item><version>0.0</version></item>");
                Click("verificaAggiornamenti");
                WaitFor(() => Tray.BalloonTipTitle == "Nessun aggiornamento");
                Click("esci");
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void OnlyMailNewlyUnreadGetsABalloon() => Run(() =>
        {
            WaitFor(() => !Get<bool>(form, "firstRun"));
            File.WriteAllText(mailbox, File.ReadAllText(mailbox).Replace("\"f\": \"\"", "\"f\": \"u\""));
            WaitFor(() => Tray.BalloonTipTitle == "Da: Luca Verdi luca@example.com");
            Assert.Equal("Oggetto: Verbale", Tray.BalloonTipText);
        });

        [Fact]
        public void SettingsAreKeptOnlyWithSalvaWhichSignsInAgainAndSetsSpellCheck() => Run(() =>
        {
            string cookie = browser.Text.Split('\n')[1];
            Click("impostazioni", dialog =>
            {
                Settings.Default.spellcheck_dictionaries = "it-IT,en-US";
                Get<Button>(dialog, "btnSalva").PerformClick();
            });
            WaitFor(() => browser.Text.Split('\n')[1] != cookie);
            Assert.EndsWith("spellcheck.dictionaries=[it-IT, en-US]", browser.Text);
            Click("impostazioni", dialog =>
            {
                Settings.Default.spellcheck_dictionaries = "en-US";
                dialog.Close();
            });
            Assert.Equal("it-IT,en-US", Settings.Default.spellcheck_dictionaries);
        });

        [Fact]
        public void HandlersListDownloadsSetTrayTextLoadServerLinksReloadOnF5AndTrimTheMenu() => Run(() =>
        {
            var item = new DownloadItem { Id = 7, SuggestedFileName = "a.pdf", PercentComplete = 40 };
            browser.DownloadHandler.OnBeforeDownload(browser, browser, item, this);
            var row = Get<ListView>(Get<FrmDownloadManager>(form, "frmDownloadManager"), "listDownloads").Items[0];
            Assert.Equal("a.pdf  40%", row.Text);
            item.IsComplete = true;
            browser.DownloadHandler.OnDownloadUpdated(browser, browser, item, null);
            browser.DisplayHandler.OnTitleChanged(browser, new TitleChangedEventArgs { Title = new string('t', 70) });
            browser.LoadingStateChanged += (s, e) => calls.Add(e.IsLoading);
            browser.KeyboardHandler.OnKeyEvent(browser, browser, KeyType.RawKeyDown, (int)Keys.F5, 0, CefEventFlags.None, false);
            browser.MenuHandler.OnBeforeContextMenu(browser, browser, null, null, this);
            Assert.False(browser.RequestHandler.OnBeforeBrowse(browser, browser, null, this, true, false));
            Assert.Equal("a.pdf  Completato " + new string('t', 63), row.Text + " " + Tray.Text);
            Assert.Equal(new object[] { "a.pdfTrue", true, false, CefMenuCommand.Back, CefMenuCommand.Forward, CefMenuCommand.ViewSource }, calls);
        });

        [Fact]
        public async Task AccessErrorsGiveTheExceptionsFrmBrowserHandlesAndNoMail()
        {
            Settings.Default.Password = "sbagliata";
            Assert.Equal("authentication failed for [mario@example.com]",
                (await Assert.ThrowsAsync<ZimbraResponseException>(() => new Zimbra().GetTokenAsync())).Message);
            Assert.Null(await new Zimbra().GetMessagesAsync());
            Settings.Default.ZimbraURL = "http://127.0.0.1:1";
            await Assert.ThrowsAsync<WebException>(() => new Zimbra().GetTokenAsync());
            Settings.Default.Username = "";
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => new Zimbra().GetTokenAsync());
        }
    }
}
