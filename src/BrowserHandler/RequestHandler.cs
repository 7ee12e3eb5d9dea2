using CefSharp;
using System.Diagnostics;

namespace ZimbraClient.BrowserHandler
{
    public class RequestHandler : IRequestHandler
    {
        public bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            if (userGesture && !request.Url.StartsWith(new Zimbra().ZimbraURL))
            {
                Process.Start(request.Url);
                return true;
            }
            return false;
        }
    }
}
