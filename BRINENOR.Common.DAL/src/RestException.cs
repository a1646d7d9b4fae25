/*
 * Carries an HTTP failure as an exception, taking its message and status either from a response or
 * from plain text, with the status then set to Unused.
 */
using System;
using System.Net;
using System.Net.Http;

namespace BRINENOR.Common.DAL
{
    public class RestException : Exception
    {
        public RestException(HttpResponseMessage response)
        {
            // Both constructors reject missing input with ArgumentNullException: a null response
            // here, a null or empty string below.
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            Message = response.ReasonPhrase;
            StatusCode = response.StatusCode;
        }

        public RestException(string response)
        {
            if (string.IsNullOrEmpty(response))
                throw new ArgumentNullException(nameof(response));
            Message = response;
            // Unused (306) marks a failure that did not come from an HTTP response.
            StatusCode = HttpStatusCode.Unused;
        }

        public override string Message { get; }
        public HttpStatusCode StatusCode { get; }
    }
}
