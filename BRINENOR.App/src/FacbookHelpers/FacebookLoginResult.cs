/*
 * Holds what a Facebook login reports: an outcome state, an access token and an error text. All of
 * these are freely settable, and nothing here ties the state to which of the other values are set.
 */
using System;
using System.Collections.Generic;

namespace BRINENOR.App.FacbookHelpers
{
    public enum FacebookLoginState
    {
        Success,
        Cancelled,
        Failed
    }

    public class FacebookLoginResult
    {
        public FacebookLoginState LoginState { get; set; }
        public FacebookAccessToken AccessToken { get; set; }
        public string ErrorString { get; set; }
    }

    public class FacebookAccessToken
    {
        public string Token { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset together with the expiry instant.
        /// </summary>
        public DateTimeOffset ExpireAt { get; set; }
        public ICollection<string> Permissions { get; set; }
    }
}
