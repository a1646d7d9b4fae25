/*
 * Declares an asynchronous source for the application's configuration object.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public interface IConfigRepository
    {
        Task<Configuration> GetConfiguration();
    }
}
