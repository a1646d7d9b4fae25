/*
 * Sends errors and free-text messages to a log asynchronously, alongside the inherited access
 * token.
 */
using System;
using BRINENOR.Common.Models;
using System.Threading.Tasks;

namespace BRINENOR.Common.DAL
{
    public interface ILogRepository : IRepositoryBase
    {
        Task LogError(Exception exception);

        Task LogMessage(string message);
    }
}
