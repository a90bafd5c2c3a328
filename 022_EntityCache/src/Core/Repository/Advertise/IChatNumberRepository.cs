/*
 * Declares the chat number repository. It adds a check on a number string and two string lists of
 * cities and categories. None of these three carries the Async suffix, though each returns a Task.
 */
using EntityCache.Business.Advertise;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IChatNumberRepository : IRepository<ChatNumberBusiness>
    {
        Task<bool> CheckNumber(string number, string tranName);

        Task<List<string>> GetAllCities(string tranName);

        Task<List<string>> GetAllCategories(string tranName);
    }
}
