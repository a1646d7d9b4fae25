/*
 * Declares a settable access token slot that repositories read and overwrite.
 */
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public interface IAccessTokenProivider
    {
        AccessToken AccessToken { get; set; }
    }
}
