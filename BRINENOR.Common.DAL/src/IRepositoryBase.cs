/*
 * Common base of the repository interfaces here, exposing a read-only AccessToken.
 */
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public interface IRepositoryBase
    {
        AccessToken AccessToken { get; }
    }
}
