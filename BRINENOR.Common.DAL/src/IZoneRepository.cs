/*
 * Lists, adds and deletes zones asynchronously; deletion takes only a zone id, adding takes a full
 * Zone.
 */
using System.Collections.Generic;
using BRINENOR.Common.Models;
using System.Threading.Tasks;

namespace BRINENOR.Common.DAL
{
    public interface IZoneRepository : IRepositoryBase
    {
        Task<IList<Zone>> GetZonesAsync();

        Task DeleteZone(string zoneId);

        Task AddZone(Zone newZone);
    }
}
