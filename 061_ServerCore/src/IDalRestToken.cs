/*
 * SaveAsync stores and returns a RestToken built from a username, a password and a TimeSpan
 * offset; GetAsync reads one by its token string.
 */
using Server.Core.Entities;
using System;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalRestToken
    {
        Task<RestToken> GetAsync(string token);

        Task<RestToken> SaveAsync(string username, string password, TimeSpan offset);
    }
}
