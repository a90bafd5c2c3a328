/*
 * Reads one Tafsil record matching a guid and account type and returns it as a business object, or
 * null when nothing matches or the query throws. A context is fetched for the given transaction
 * name, the lookup runs inside a monitor scope named after the method, and the context is disposed
 * afterwards only when no transaction name was supplied, so a named transaction's context stays
 * open.
 */
#region فضای نام

using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;

using Microsoft.EntityFrameworkCore;

using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

#endregion

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, HesabType hesabtype, string tranName)
        {
            // The cast and context fetch sit outside the try block, so failures here propagate
            // instead of being logged.
            Acc_ModelContext context = (Acc_ModelContext)await _core.GetContextAsync(tranName);
            using JaegerMonitor jM = new JaegerMonitor(nameof(GetAsync), SourceFilePath(), 60000);

            try
            {
                // Rows are projected straight into the business type, marked NotChanged and
                // stamped with this repository's ContextGuid rather than a stored value; with no
                // ordering, if several rows match, whichever the database returns first is used.
                TafsilBusinessWithEmptyConstructor resout = await context.Tafsil
                    .Where(p =>
                        p.Guid == hesabGuid
                        &&
                        p.HType == hesabtype
                    )
                    .Select(u => new TafsilBusinessWithEmptyConstructor
                    {
                        ChangeStatus = EntityChangeSt.NotChanged,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid
                    })
                    .FirstOrDefaultAsync();
                return resout;
            }
            catch (Exception exp)
            {
                // Any query error is logged and turned into a null result, so callers cannot tell
                // it apart from a missing record.
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
            finally
            {
                // An empty or null name means the context was not tied to a transaction, so this
                // method owns and releases it.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// The CallerFilePath attribute makes C# pass the calling file's path, so the argument-less
        /// call yields this source file's path.
        /// </summary>
        private static string SourceFilePath([CallerFilePath] string path = "") => path;
    }
}
