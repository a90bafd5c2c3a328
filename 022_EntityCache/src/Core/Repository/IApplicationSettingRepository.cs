/*
 * Declares a generic store for settings of any type T that implements IApplicationSetting and has
 * a public parameterless constructor. Each read and write comes as a blocking method and a
 * Task-returning twin. Each write, single or ranged, takes a short tryCount and a tranName.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using PacketParser.Entities;

namespace EntityCache.Core.Repository
{
    public interface IApplicationSettingRepository<T> where T : IApplicationSetting, new()
    {
        /// <summary>
        /// Unlike GetAsync, the blocking lookup takes no tranName. GetAll yields an IEnumerable,
        /// while GetAllAsync returns a List.
        /// </summary>
        T Get(string name);
        Task<T> GetAsync(string name, string tranName);

        IEnumerable<T> GetAll(string tranName);
        Task<List<T>> GetAllAsync(string tranName);

        void Remove(T item, short tryCount, string tranName);
        Task RemoveAsync(T item, short tryCount, string tranName);

        void RemoveRange(IEnumerable<T> items, short tryCount, string tranName);
        Task RemoveRangeAsync(IEnumerable<T> items, short tryCount, string tranName);

        void Add(T item, short tryCount, string tranName);
        Task AddAsync(T item, short tryCount, string tranName);

        void AddRange(IEnumerable<T> items, short tryCount, string tranName);
        Task AddRangeAsync(IEnumerable<T> items, short tryCount, string tranName);

        void Save(T item, short tryCount, string tranName);
        Task SaveAsync(T item, short tryCount, string tranName);

        void SaveRange(IEnumerable<T> items, short tryCount, string tranName);
        Task SaveRangeAsync(IEnumerable<T> items, short tryCount, string tranName);
    }
}
