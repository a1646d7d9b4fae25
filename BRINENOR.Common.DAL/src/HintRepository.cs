/*
 * Reads and writes the user's hint keys through the server's novice-items endpoints, converting
 * between the NoviceItems wire objects and the HintKey enum. GetHints turns the server's list into
 * enum values, and SaveHints wraps enum values back into NoviceItems for one POST.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class HintRepository : RepositoryBase, IHintRepository
    {
        public HintRepository(ServerAccess serverAccess, IAccessTokenProivider accessTokenProivider)
            : base(serverAccess, accessTokenProivider)
        {

        }
        /// <summary>
        /// A null response gives an empty list, so callers always get a list. Any entry whose
        /// NoviceKey does not parse as a HintKey name or numeric value is skipped without error.
        /// </summary>
        public async Task<List<HintKey>> GetHints()
        {
            var hints = await HttpGetRequest<List<NoviceItems>>(ServerAccess.GetNoviceItemsUrl, AccessToken);
            var result = new List<HintKey>();
            if (hints != null)
            {
                foreach (var hint in hints)
                {
                    HintKey hintKey;
                    if (Enum.TryParse(hint.NoviceKey, out hintKey))
                    {
                        result.Add(hintKey);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Each key becomes one NoviceItems and the whole list goes out in a single POST. The
        /// response is returned without a status check, so the caller must inspect it.
        /// </summary>
        public async Task<HttpResponseMessage> SaveHints(List<HintKey> hintKeys)
        {
            var list = new List<NoviceItems>();
            foreach (var hintKey in hintKeys)
            {
                list.Add(new NoviceItems(hintKey));
            }
            return await HttpPostRequest(ServerAccess.UpdateNoviceItemsUrl, list, AccessToken);
        }
    }
}
