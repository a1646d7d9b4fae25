/*
 * Extends IConfiguration with an asynchronous Load step and an IsLoaded flag that callers can
 * check.
 */
using System.Threading.Tasks;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL.Helpers
{
	public interface IConfigurationRepository : IConfiguration
	{
		Task Load();

		bool IsLoaded { get; }
	}
}
