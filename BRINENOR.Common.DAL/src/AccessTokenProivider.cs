/*
 * Holds the current access token and a re-login callback that repositories share through
 * IAccessTokenProivider.
 */
using System;
using System.Threading.Tasks;
using BRINENOR.Common.DAL.Interfaces;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class AccessTokenProivider : IAccessTokenProivider
    {
        public AccessToken AccessToken { get; set; }
        public Func<Task> ReLogin { get; set; }
    }

}
