/*
 * Fetches the app configuration with an unauthenticated GET to the server's configuration URL and
 * deserializes the JSON reply into a Configuration object.
 */
using System.Threading.Tasks;
using BRINENOR.Common.DAL.Interfaces;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class ConfigRepository : ServerAccessRepositoryBase, IConfigRepository
    {
        public ConfigRepository(ServerAccess serverAccess) : base(serverAccess) {}

        public async Task<Configuration> GetConfiguration()
        {
            return await HttpGetRequestWithoutToken<Configuration>(ServerAccess.GetConfigurationUrl);
        }
    }
}
