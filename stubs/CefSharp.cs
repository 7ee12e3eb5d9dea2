// Stand-in for CefSharp (not served; Chromium won't load under Mono): shows as text what it would load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CefSharp
{
    public class CefSettings { }
    public static class Cef
    {
        private static readonly CookieManager cookieManager = new CookieManager();
        public static bool IsInitialized { get; private set; }
        public static bool Initialize(CefSettings settings) => IsInitialized = true;
        public static void Shutdown() => IsInitialized = false;
        public static ICookieManager GetGlobalCookieManager() => cookieManager;
    }

    public class Cookie { public string Name, Value, Domain, Path; }

    public interface ICookieManager
    {
        bool DeleteCookies(string url, string name);
        bool SetCookie(string url, Cookie cookie);
    }

    internal class CookieManager : ICookieManager
    {
        internal static readonly List<Cookie> Cookies = new List<Cookie>();

        public bool DeleteCookies(string url, string name) =>
            Cookies.RemoveAll(c => (url == null || new Uri(url).Host == c.Domain) && (name == null || name == c.Name)) >= 0;

        public bool SetCookie(string url, Cookie cookie)
        {
            DeleteCookies(url, cookie.Name);
            Cookies.Add(cookie);
            return true;
        }
    }

    public interface IWebBrowser { }
    public interface IBrowser { IBrowserHost GetHost(); void Reload(); }
    public interface IBrowserHost { IRequestContext RequestContext { get; } }
    public interface IRequestContext { bool SetPreference(string name, object value, out string error); }
    public interface IFrame { }
    public interface IRequest { string Url { get; } }
    public interface IPopupFeatures { }
    public interface IWindowInfo { }
    public interface IBrowserSettings { }
    public interface IContextMenuParams { }
    public interface IMenuModel { bool Remove(CefMenuCommand commandId); }
    public interface IBeforeDownloadCallback { void Continue(string downloadPath, bool showDialog); }
    public interface IDownloadItemCallback { }
    public enum WindowOpenDisposition { NewPopup }
    public enum KeyType { RawKeyDown }
    public enum CefEventFlags { None }
    public enum CefMenuCommand { Back = 100, Forward = 101, ViewSource = 132 }

    public class DownloadItem { public int Id, PercentComplete; public string SuggestedFileName; public bool IsComplete; }

    public class TitleChangedEventArgs : EventArgs { public string Title { get; set; } }
    public class LoadingStateChangedEventArgs : EventArgs { public bool IsLoading { get; set; } }
    public class IsBrowserInitializedChangedEventArgs : EventArgs { public bool IsBrowserInitialized { get; set; } }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser browserControl, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser browserControl, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IDisplayHandler { void OnTitleChanged(IWebBrowser browserControl, TitleChangedEventArgs titleChangedArgs); }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public interface IRequestHandler { bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect); }

    public interface IKeyboardHandler
    {
        bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
            CefEventFlags modifiers, bool isSystemKey);
    }

    public interface IContextMenuHandler { void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model); }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IBrowser, IBrowserHost, IRequestContext
    {
        private readonly Dictionary<string, object> preferences = new Dictionary<string, object>();

        public ChromiumWebBrowser(string address) => Address = address;

        public string Address { get; private set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IDisplayHandler DisplayHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestContext RequestContext => this;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<IsBrowserInitializedChangedEventArgs> IsBrowserInitializedChanged;

        public override string Text
        {
            get => "Indirizzo: " + Address + "\nCookie: " + string.Join("; ", CookieManager.Cookies.Select(c => c.Name + "=" + c.Value)) +
                "\nPreferenze: " + string.Join("; ", preferences.Select(p => p.Key + "=" +
                    (p.Value is IList list ? "[" + string.Join(", ", list.Cast<object>()) + "]" : p.Value)));
            set { }
        }

        public IBrowser GetBrowser() => this;
        public IBrowserHost GetHost() => this;
        public void Reload() => Load(Address);

        public void Load(string url)
        {
            Address = url;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs { IsLoading = true });
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs());
            Invalidate();
        }

        public bool SetPreference(string name, object value, out string error)
        {
            preferences[name] = value;
            error = null;
            return true;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // As Chromium, it is initialized once its window exists.
            BeginInvoke(new Action(() =>
            {
                IsBrowserInitializedChanged?.Invoke(this, new IsBrowserInitializedChangedEventArgs { IsBrowserInitialized = true });
                Load(Address);
            }));
        }

        protected override void OnPaint(PaintEventArgs e) => e.Graphics.DrawString(Text, Font, Brushes.Black, ClientRectangle);
    }
}
