/*
 * Looks up one Tafsil row by its HType and Code and projects it into a TafsilBusiness, with
 * Account filled in as the sum of the row's related accounts. The database context is obtained for
 * the given tranName and is disposed on the way out only when no transaction name was given.
 * Cancellation, whether thrown directly or recognized from two error messages, surfaces as
 * OperationCanceledException without logging, while any other failure is logged and rethrown. A
 * monitor object is created for the call and disposed in an outer finally.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase :
        PersistenceSyncRepository<TafsilBusiness, Tafsil>
                          , EntityCache.Core.Repository.Accounting.ITafsilRepository
    {
        /// <summary>
        /// Returns null when no row matches the pair; more than one match makes SingleOrDefault
        /// throw, and that exception is logged and rethrown by the general catch.
        /// </summary>
        public async Task<TafsilBusiness> GetByTypeAndCodeAsync(
            HesabType hesabType , long code,
             string tranName)
        {
            var dbContext =
                (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName)
                          .ConfigureAwait(false);

            JaegerMonitor jaegerMointor = new JaegerMonitor();

            try
            {
                try
                {
                    // Account is aggregated over u.Accounts inside the query, so related Account
                    // values of 100 and -40 give an Account of 60.
                    TafsilBusiness result =
                        dbContext.Tafsil
                                 .Where(p => p.HType == hesabType &&
                                            p.Code == code)
                                 .Select(u => new TafsilBusinessWithEmptyConstructor()
                                 {
                                     Status = u.Status,
                                     Guid = u.Guid,
                                     DeliveryMessage = u.DeliveryMessage,
                                     DeliveryShortMessage = u.DeliveryShortMessage,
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
                                     TafsilGroupGuid = u.TafsilGroupGuid,
                                     Account = u.Accounts.Sum(q => q.Account),
                                     IsSpecial = u.IsSpecial,
                                     Version = u.Version
                                 }).SingleOrDefault();

                    return result;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages are turned into OperationCanceledException so callers see
                    // the same exception type as a direct cancellation, and such failures are not
                    // logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex, memberName: "GetByTypeAndCodeAsync");
                    throw;
                }
                finally
                {
                    // With a transaction name the context is not disposed here; only an unnamed
                    // lookup disposes it, after the return or the throw.
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync("GetByTypeAndCodeAsync").ConfigureAwait(false);
                }
            }
            finally
            {
                // The outer finally releases the monitor even when disposing the context throws.
                jaegerMointor?.Dispose();
            }
        }
    }
}
