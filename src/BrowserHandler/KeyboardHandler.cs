using CefSharp;
using System.Windows.Forms;

namespace ZimbraClient.BrowserHandler
{
    public class KeyboardHandler : IKeyboardHandler
    {
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
            CefEventFlags modifiers, bool isSystemKey)
        {
            if (type != KeyType.RawKeyDown || windowsKeyCode != (int)Keys.F5)
                return false;
            browser.Reload();
            return true;
        }
    }
}
