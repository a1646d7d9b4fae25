/*
 * Lists, adds and removes the user's zones on the server, using the shared access token. Add and
 * delete throw when the server does not accept the request, while listing returns the GET helper's
 * result directly.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class ZoneRepository : RepositoryBase, IZoneRepository
    {
        public ZoneRepository(ServerAccess serverAccess, IAccessTokenProivider accessTokenProivider)
            : base(serverAccess, accessTokenProivider)
        {

        }

        public async Task<IList<Zone>> GetZonesAsync()
        {
            var url = ServerAccess.GetZonesUrl;
            return await HttpGetRequest<IList<Zone>>(url, AccessToken);
        }

        /// <summary>
        /// Failure is detected through IsOkResponse and raised as a plain Exception whose message
        /// embeds the response's string form. AddZone raises RestException instead.
        /// </summary>
        public async Task DeleteZone(string zoneId)
        {
            var url = ServerAccess.RemoveZoneUrl(zoneId);
            var result = await HttpGetRequest(url, AccessToken);
            if (!IsOkResponse(result))
            {
                throw new Exception("Result is " + result);
            }
        }

        /// <summary>
        /// The whole zone object is posted as the request body, and any non-2xx status throws
        /// RestException.
        /// </summary>
        public async Task AddZone(Zone newZone)
        {
            var url = ServerAccess.AddZoneUrl;
            var response = await HttpPostRequest(url, newZone, AccessToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new RestException(response);
            }
        }
    }
}
