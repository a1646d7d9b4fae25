/*
 * Declares an empty interface that requires nothing of the types implementing it.
 */
namespace BRINENOR.Common.DAL.Interfaces
{
    public interface ILoginRepositoryService
    {
    }
}
