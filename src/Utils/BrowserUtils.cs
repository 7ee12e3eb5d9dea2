using CefSharp.WinForms;
using System;
using System.Linq;
using System.Reflection;

namespace ZimbraClient.Utils
{
    public static class BrowserUtils
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void SetBrowserEnableSpellChecking(ChromiumWebBrowser browser, bool enable) =>
            SetPreference(browser, "browser.enable_spellchecking", enable);

        public static void SetSpellcheckDictionaries(ChromiumWebBrowser browser, string dictionaries) =>
            SetPreference(browser, "spellcheck.dictionaries",
                dictionaries.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).ToList());

        private static void SetPreference(ChromiumWebBrowser browser, string name, object value)
        {
            if (!browser.GetBrowser().GetHost().RequestContext.SetPreference(name, value, out string error))
                log.Error("Impossibile impostare la preferenza " + name + ": " + error);
        }
    }
}
