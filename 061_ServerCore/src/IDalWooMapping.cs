/*
 * Contract for WebWooMapping records keyed by WooEntityType and department, looked up or deleted
 * by either an entity Guid or an int entity id. The synchronous Get and UpdateCrc members are
 * default implementations that block on their async versions.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalWooMapping
    {
        /// <summary>
        /// When callers omit callerName, CallerMemberName makes the compiler pass the name of the
        /// calling member.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(WebWooMapping wooMapping, [System.Runtime.CompilerServices.CallerMemberName] string callerName = "");
        Task ResetByPartAsync(short depId, WooEntityType wooEntityType, short TryCount = 10);
        Task ResetAllPartAsync(short depId, short TryCount = 10);
        Task<WebWooMapping> GetAsync(WooEntityType entityType, Guid entityGuid, int depId);
        Task<WebWooMapping> GetAsync(WooEntityType entityType, int entityId, int depId);
        Task<int> GetLastIdAsync(short depId, WooEntityType entityType);
        Task<ReturnedSaveFuncInfo> DeleteAsync(WooEntityType entityType, short depId, Guid entityGuid);
        Task<ReturnedSaveFuncInfo> DeleteAsync(WooEntityType entityType, short depId, int entityId);
        Task<bool> UpdateCrcAsync(WebWooMapping webWooMapping);
        /// <summary>The mapping, read in the older synchronous form the web-shop sync (044 SharedWpApi) calls.</summary>
        WebWooMapping Get(WooEntityType entityType, Guid entityGuid, int depId) => GetAsync(entityType, entityGuid, depId).GetAwaiter().GetResult();
        /// <summary>
        /// Blocks the calling thread like the Guid form. GetAwaiter().GetResult() rethrows a
        /// failure as the task's own exception, not as an AggregateException.
        /// </summary>
        WebWooMapping Get(WooEntityType entityType, int entityId, int depId) => GetAsync(entityType, entityId, depId).GetAwaiter().GetResult();
        bool UpdateCrc(WebWooMapping webWooMapping) => UpdateCrcAsync(webWooMapping).GetAwaiter().GetResult();
    }
}
