/*
 * Gives every request this WebClient creates a timeout of 25000 ms, which is 25 seconds.
 */
using System;
using System.Net;

namespace Utilities.Replays
{
    public class ShortTimeoutWebClient : WebClient
    {
        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            result.Timeout = 25000;
            return result;
        }
    }
}
