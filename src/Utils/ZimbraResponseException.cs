using System;

namespace ZimbraClient.Utils
{
    public class ZimbraResponseException : Exception
    {
        public ZimbraResponseException(string message) : base(message)
        {
        }
    }
}
