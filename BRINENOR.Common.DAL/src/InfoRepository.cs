/*
 * Fetches the server's current info message with the stored access token, returning whatever the
 * base class's typed GET helper yields for that URL.
 */
using System;
using System.Threading.Tasks;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class InfoRepository : RepositoryBase, IInfoRepository
    {
        public InfoRepository(ServerAccess serverAccess, IAccessTokenProivider accessTokenProivider)
            : base(serverAccess, accessTokenProivider)
        {

        }
        public async Task<InfoMessage> GetCurrentInfoMessage()
        {
            return await HttpGetRequest<InfoMessage>(ServerAccess.GetCurrentInfoMessageUrl, AccessToken);
        }
    }
}
