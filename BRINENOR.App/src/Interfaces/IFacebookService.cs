/*
 * Declares the Facebook login contract for shared code to call, with each platform implementing
 * it.
 */
using System.Threading.Tasks;
using BRINENOR.App.FacbookHelpers;

namespace BRINENOR.App.Interfaces
{
    /// <summary>
    /// The platform's Facebook login.
    /// </summary>
    public interface IFacebookService
    {
        FacebookAccessToken AccessToken { get; }

        /// <summary>
        /// The permissions can be left out, which passes null.
        /// </summary>
        Task<FacebookLoginResult> LoginWithReadPermissions(string[] readPermissions = null);

        void Logout();
    }
}
