/*
 * Retrieves the current info message asynchronously, with the access token from IRepositoryBase.
 */
using BRINENOR.Common.Models;
using System.Threading.Tasks;

namespace BRINENOR.Common.DAL
{
    public interface IInfoRepository : IRepositoryBase
    {
        Task<InfoMessage> GetCurrentInfoMessage();
    }
}
