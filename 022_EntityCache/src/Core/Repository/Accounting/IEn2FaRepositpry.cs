/*
 * Repository for En2FaBusiness records with one extra async call, ConvertFa, that maps an input
 * string en to a string result.
 */
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IEn2FaRepositpry : IRepository<En2FaBusiness>, INoGuidRepository<En2FaBusiness>
    {
        Task<string> ConvertFa(string en, CancellationToken token, string tranName);
    }
}
