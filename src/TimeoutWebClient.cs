/*
 * WebClient that applies Timeout in milliseconds to every request, one minute unless a value is
 * passed. It is read in each GetWebRequest call, so a change applies from the next request.
 */
using System;
using System.Net;

namespace AppLimit.NetSparkle
{
    public class TimeoutWebClient : WebClient
    {
        public int Timeout { get; set; }

        public TimeoutWebClient()
        {
            Timeout = 60000;
        }

        public TimeoutWebClient(int timeout)
        {
            Timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = this.Timeout;

            return request;
        }
    }
}
