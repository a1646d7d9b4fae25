using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    /// <summary>
    /// The access token of an Sd (own account) login.
    /// </summary>
    public class SdToken : AccessToken
    {
        public const string HeaderName = "X-ZUMO-AUTH";

        public SdToken(string token)
        {
            Header = HeaderName;
            Token = token;
        }
    }
}
