/*
 * Fetches and saves the list of hint keys asynchronously, alongside the access token inherited
 * from IRepositoryBase.
 */
using System.Collections.Generic;
using BRINENOR.Common.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace BRINENOR.Common.DAL
{
    public interface IHintRepository : IRepositoryBase
    {
        Task<List<HintKey>> GetHints();
        /// <summary>
        /// Callers get the raw HttpResponseMessage and can read its status themselves.
        /// </summary>
        Task<HttpResponseMessage> SaveHints(List<HintKey> hintKeys);
    }
}
