using System;

namespace BRINENOR.Common.DAL.Exceptions
{
    /// <summary>
    /// The server no longer accepts the access token; the user has to log in again.
    /// </summary>
    public class TokenExpiredException : Exception
    {
        public TokenExpiredException()
            : base("The access token has expired")
        {
        }
    }
}
