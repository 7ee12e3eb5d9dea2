/*
 * Hosts an embedded Chromium browser in a window with a tray icon, signs it into Zimbra with a
 * fetched token cookie, and polls for new mail to show balloon notifications. When the browser
 * reports it is initialized, spell-check settings are applied and SetTokenAsync clears all
 * cookies, sets the token cookie and loads the Zimbra URL. A 5-second timer skips polling while a
 * page is loading. Otherwise it compares the message ids the server returns with those from the
 * previous poll and notifies only for unseen ids, except on the first poll after start or after
 * settings are saved. Update checks run at construction and from the tray menu, and a shared flag
 * decides whether a "no update" result gets a balloon.
 */
using AutoUpdaterDotNET;
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZimbraClient.BrowserHandler;
using ZimbraClient.Utils;

namespace ZimbraClient.Forms
{
    public partial class FrmBrowser : Form
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private FrmDownloadManager frmDownloadManager;
        private ChromiumWebBrowser chromeBrowser;

        /// <summary>
        /// Starts true in the constructor so timer polls are skipped until LoadingStateChanged
        /// reports that a load has finished.
        /// </summary>
        private bool loading;

        private delegate void SetTokenAsyncDelegate();
        /// <summary>
        /// Holds the ids returned by the previous successful poll and is replaced wholesale each
        /// tick, so an id that drops out of one response and comes back later counts as new again.
        /// </summary>
        private HashSet<string> knownIds = new HashSet<string>();

        /// <summary>
        /// While true, a tick records ids without showing balloons, so mail already present at
        /// startup or after saving settings is not announced.
        /// </summary>
        private bool firstRun;

        private string updateUrl = ZimbraClient.Properties.Settings.Default.UpdateURL;

        /// <summary>
        /// Set true only by the manual update menu item, and reset after every update result, so
        /// automatic checks stay quiet when nothing is found.
        /// </summary>
        private bool showPopupUpdateNotification = false;

        public FrmBrowser(string url)
        {
            // Results of every check, automatic or manual, go to AutoUpdaterOnCheckForUpdateEvent,
            // which decides what to show.
            AutoUpdater.CheckForUpdateEvent += AutoUpdaterOnCheckForUpdateEvent;
            AutoUpdater.RunUpdateAsAdmin = false;
            this.showPopupUpdateNotification = false;
            AutoUpdater.Start(this.updateUrl);

            loading = true;

            firstRun = true;

            // The download manager must exist before InitializeChromium, which hands it to
            // DownloadHandler. InitializeComponent must also run first, because DisplayHandler
            // receives notifyIcon, which is created there.
            frmDownloadManager = new FrmDownloadManager();
            InitializeComponent();
            InitializeChromium(url);

            // The tray icon reuses the icon associated with the running executable.
            this.notifyIcon.Icon = Icon.ExtractAssociatedIcon(
                System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName));
        }

        private async void SetTokenAsync()
        {
            // When called off the UI thread, it re-invokes itself synchronously on the UI thread,
            // so the cookie and load work below always runs there.
            if (InvokeRequired)
            {
                SetTokenAsyncDelegate d = new SetTokenAsyncDelegate(SetTokenAsync);
                Invoke(d);
            }
            else
            {
                try
                {
                    // If Cef is not initialized, nothing happens and no error is raised.
                    if (Cef.IsInitialized)
                    {
                        ICookieManager mngr = Cef.GetGlobalCookieManager();
                        // Null URL and name remove every cookie, so only the freshly fetched token
                        // cookie is present when the Zimbra URL loads.
                        mngr.DeleteCookies(null, null);

                        Zimbra zimbra = new Zimbra();

                        Cookie cookie = await zimbra.GetTokenAsync();
                        mngr.SetCookie(zimbra.ZimbraURL, cookie);

                        chromeBrowser.Load(zimbra.ZimbraURL);
                    }
                }
                catch (Exception ex)
                {
                    // A failed token fetch may open the settings dialog (whose save retries this
                    // method) or rethrow, depending on the exception type.
                    ErrorExceptionHandler(ex);
                }
            }
        }

        private void AutoUpdaterOnCheckForUpdateEvent(UpdateInfoEventArgs args)
        {
            // A null args means the update file could not be retrieved. The warning balloon is
            // shown even for automatic checks.
            if (args != null)
                if (args.IsUpdateAvailable)
                {
                    log.Info("Ci sono aggiornamenti da installare");
                    AutoUpdater.ShowUpdateForm();
                }
                else
                {
                    if (this.showPopupUpdateNotification)
                    {
                        ShowNotifyBalloonTip("Nessun aggiornamento", "Verifica aggiornamenti eseguita.", ToolTipIcon.Info,
                            3000);
                    }
                    else
                    {
                        log.Info("Verifica aggiornamenti eseguita. Nessun aggiornamento");
                    }
                }
            else
            {
                ShowNotifyBalloonTip("Verifica aggiornamenti fallita",
                    "Errore durante il recupero del file di aggiornamento. Controlla la connessione internet.", ToolTipIcon.Warning,
                    3000);
            }

            // Resetting here keeps the next automatic check silent when it finds no update.
            this.showPopupUpdateNotification = false;
        }

        private void ShowNotifyBalloonTip(string title, string text, ToolTipIcon icon, int timeout)
        {
            this.notifyIcon.BalloonTipTitle = title;
            this.notifyIcon.BalloonTipText = text;
            this.notifyIcon.BalloonTipIcon = icon;

            this.notifyIcon.ShowBalloonTip(timeout);
        }

        public void InitializeChromium(string url)
        {
            chromeBrowser = new ChromiumWebBrowser(url)
            {
                DownloadHandler = new DownloadHandler(frmDownloadManager),
                Dock = DockStyle.Fill,
                DisplayHandler = new DisplayHandler(this.notifyIcon),
                RequestHandler = new RequestHandler(),
                LifeSpanHandler = new LifeSpanHandler(),
                KeyboardHandler = new KeyboardHandler(),
                MenuHandler = new MenuHandler()
            };

            chromeBrowser.LoadingStateChanged += ChromeBrowser_LoadingStateChanged;
            chromeBrowser.IsBrowserInitializedChanged += ChromeBrowser_IsBrowserInitializedChanged;

            Controls.Add(chromeBrowser);
        }

        /// <summary>
        /// Login is attempted only after the browser exists, so the cookie manager and Load calls
        /// have a browser to act on.
        /// </summary>
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                BrowserUtils.SetBrowserEnableSpellChecking(this.chromeBrowser,
                    ZimbraClient.Properties.Settings.Default.browser_enable_spellchecking);
                BrowserUtils.SetSpellcheckDictionaries(this.chromeBrowser,
                    ZimbraClient.Properties.Settings.Default.spellcheck_dictionaries);

                this.SetTokenAsync();
            }
        }

        private void ChromeBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            loading = e.IsLoading;
        }

        private async void timerNotify_Tick(object sender, EventArgs e)
        {
            if (loading)
                return;

            Dictionary<string, JObject> responseIds = new Dictionary<string, JObject>();
            HashSet<string> newKnownIds = new HashSet<string>();

            Zimbra zimbra = new Zimbra();
            string result = await zimbra.GetMessagesAsync();

            // A null result leaves knownIds and firstRun unchanged, so the next tick compares
            // against the last good poll.
            if (result == null)
                return;

            JObject root = JObject.Parse(result);

            JToken mObj = root["m"];
            if (mObj != null)
            {
                foreach (JObject m in mObj)
                {
                    JToken idObj = m["id"];
                    if (idObj != null)
                    {
                        responseIds.Add(idObj.ToString(), m);
                        newKnownIds.Add(idObj.ToString());
                    }
                }
            }

            // Removing the previous ids leaves only new ones. For example, with previous ids {1,2}
            // and a response of {2,3}, only 3 remains to notify, and knownIds becomes {2,3}.
            foreach (var id in this.knownIds)
            {
                responseIds.Remove(id);
            }

            // Ids are tracked even when this setting is off, so turning it on later does not
            // announce old mail.
            if (ZimbraClient.Properties.Settings.Default.Posta_ShowTooltipOnNewMail)
            {
                foreach (var id in responseIds.Keys)
                {
                    JToken message = responseIds[id];

                    if (!this.firstRun)
                    {
                        JToken eObj = message["e"];
                        // The JSONPath filter keeps entries of "e" whose t is 'f'. The balloon
                        // uses the first match's p and a values, and a message with no match gets
                        // no balloon.
                        List<JToken> fromToken = eObj.SelectTokens("[?(@.t=='f')]").ToList();
                        if (fromToken.Count > 0)
                        {
                            eObj = fromToken.First();

                            string from = "Da: " + eObj["p"] + " " + eObj["a"];
                            string subject = "Oggetto: " + message["su"];

                            notifyIcon.BalloonTipTitle = from;
                            notifyIcon.BalloonTipText = subject;

                            // The setting is in seconds; a value of 5 gives 5000 ms.
                            int timeout = Convert.ToInt32(ZimbraClient.Properties.Settings.Default.Posta_TimeoutNotify) * 1000;

                            notifyIcon.ShowBalloonTip(timeout);
                        }
                    }
                }
            }

            // Only ids from this response are kept, replacing the old set.
            this.knownIds.Clear();
            this.knownIds.UnionWith(newKnownIds);

            this.firstRun = false;
        }

        private void FrmBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            log.Info("Chiusura applicazione");

            // Disposing the tray icon on close removes it from the notification area.
            this.notifyIcon.Dispose();
        }

        private void impostazioniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowFrmSettings();
        }

        private void esciToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which disposes the tray icon.
            this.Close();
        }

        private void verificaAggiornamentiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Makes the result handler show a balloon even when no update is found.
            this.showPopupUpdateNotification = true;
            AutoUpdater.Start(this.updateUrl);
        }

        private void FrmSettings_SaveClick(object sender, EventArgs e)
        {
            // Another account may now be configured, so the next poll only records that account's
            // ids rather than announcing all its mail.
            this.firstRun = true;

            if (this.chromeBrowser != null)
            {
                this.SetTokenAsync();
            }
        }

        private void ErrorExceptionHandler(Exception ex)
        {
            // Access, network and ZimbraResponseException errors are treated as configuration
            // problems: they are logged, reported, and the settings dialog is opened. Any other
            // exception is shown, logged as fatal and rethrown.
            if (ex is UnauthorizedAccessException || ex is System.Net.WebException ||
                ex is ZimbraResponseException)
            {
                log.Error("", ex);
                MessageBox.Show("Errore durante l'accesso al server. Controlla le impostazioni",
                    "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ShowFrmSettings();
            }
            else
            {
                MessageBox.Show("Errore irreversibile.\n" + ex.Message +
                                "\nControllare il log per ulteriori dettagli");
                log.Fatal("", ex);
                throw ex;
            }
        }

        private void ShowFrmSettings()
        {
            // The dialog is modal, and spell-check settings are reapplied after it closes whether
            // or not the user saved.
            FrmSettings frmSettings = new FrmSettings
            {
                StartPosition = FormStartPosition.CenterParent
            };
            frmSettings.SaveClick += FrmSettings_SaveClick;
            frmSettings.ShowDialog(this);

            BrowserUtils.SetBrowserEnableSpellChecking(this.chromeBrowser,
                ZimbraClient.Properties.Settings.Default.browser_enable_spellchecking);
            BrowserUtils.SetSpellcheckDictionaries(this.chromeBrowser,
                ZimbraClient.Properties.Settings.Default.spellcheck_dictionaries);
        }
    }
}
