/*
 * Reads Tafsil rows from an accounting model context, stages saves of them, and updates their
 * server status. Each method gets a context from dbContext, keyed by a transaction name, with a
 * 60000 timeout. The read and status methods dispose that context only when no transaction name
 * was given. The save paths require a name and leave the context open. Reads build a business
 * object marked Edited, carrying this repository's ContextGuid, with Account set to the sum of the
 * row's Accounts. Failures are logged with Serilog: reads rethrow them, and writes record them in
 * the returned ReturnedSaveFuncInfo.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository, IEditableDelivery
    {
        #region props

        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Both overrides return true, telling the base type that Tafsil rows carry a status and a
        /// modified stamp; the code below writes both (ServerStatus in the SQL update, Modified on
        /// save).
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion

        /// <summary>
        /// The ContextHolder goes to the base constructor; every method here takes its contexts
        /// from dbContext.
        /// </summary>
        public TafsilPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// The hesabtype argument and the token play no part in the lookup; only the Guid filters
        /// rows.
        /// </summary>
        public virtual async Task<TafsilBusiness> GetAsync(Guid hesabGuid,
                                                           HesabType hesabtype,
                                                           CancellationToken token,
                                                           string tranName)
        {
            // The context is fetched before the try block, so a failure to get it is neither
            // logged here nor followed by disposal.
            var a = (Acc_ModelContext)dbContext.GetContext(tranName, 60000, nameof(Get));
            try
            {
                // Matching rows are loaded and grouped by Guid; indexing the lookup with a key it
                // lacks gives an empty sequence, so a missing Guid ends as null from
                // FirstOrDefault.
                var res = a.Tafsil.Where(p => p.Guid == hesabGuid).ToLookup(p => p.Guid);

                // This projection runs in memory over the loaded entities, unlike Get, where the
                // same Select is part of the database query.
                return res[hesabGuid].Select(p => new TafsilBusinessWithEmptyConstructor
                {
                    ChangeStatus = EntityChangeSt.Edited,
                    ContextGuid = ContextGuid,
                    Status = p.Status,
                    Guid = p.Guid,
                    DeliveryMessage = p.DeliveryMessage,
                    DeliveryShortMessage = p.DeliveryShortMessage,
                    Code = p.Code,
                    DateM = p.DateM,
                    DeliveryDate = p.DeliveryDate,
                    DeliveryId = p.DeliveryId,
                    Description = p.Description,
                    HType = p.HType,
                    HostRefrenced = p.HostRefrenced,
                    Modified = p.Modified,
                    Name = p.Name,
                    SerializedData = p.SerializedData,
                    ServerStatus = p.ServerStatus,
                    System = p.System,
                    TafsilGroupGuid = p.TafsilGroupGuid,
                    Account = p.Accounts.Sum(q => q.Account),
                    IsSpecial = p.IsSpecial,
                    Version = p.Version
                }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            finally
            {
                // A context tied to a named transaction belongs to that transaction and stays
                // open; only a context opened just for this call is disposed.
                if (string.IsNullOrEmpty(tranName))
                    a.Dispose(nameof(Get));
            }
        }

        /// <summary>
        /// This is the synchronous read by Guid; the token is not used, and null comes back when no
        /// row matches.
        /// </summary>
        public override TafsilBusiness Get(Guid hesabGuid, CancellationToken token, string tranName)
        {
            var a = (Acc_ModelContext)dbContext.GetContext(tranName, 60000, nameof(Get));
            // The monitor is disposed when the method leaves, after the finally block below has
            // run.
            using var monitor = new JaegerMonitor(nameof(Get));
            try
            {
                // Where, Select and FirstOrDefault form one query, so Account is summed from
                // Accounts by the database rather than over loaded entities.
                return a.Tafsil.Where(p => p.Guid == hesabGuid)
                               .Select(p => new TafsilBusinessWithEmptyConstructor
                               {
                                   ChangeStatus = EntityChangeSt.Edited,
                                   ContextGuid = ContextGuid,
                                   Status = p.Status,
                                   Guid = p.Guid,
                                   DeliveryMessage = p.DeliveryMessage,
                                   DeliveryShortMessage = p.DeliveryShortMessage,
                                   Code = p.Code,
                                   DateM = p.DateM,
                                   DeliveryDate = p.DeliveryDate,
                                   DeliveryId = p.DeliveryId,
                                   Description = p.Description,
                                   HType = p.HType,
                                   HostRefrenced = p.HostRefrenced,
                                   Modified = p.Modified,
                                   Name = p.Name,
                                   SerializedData = p.SerializedData,
                                   ServerStatus = p.ServerStatus,
                                   System = p.System,
                                   TafsilGroupGuid = p.TafsilGroupGuid,
                                   Account = p.Accounts.Sum(q => q.Account),
                                   IsSpecial = p.IsSpecial,
                                   Version = p.Version
                               })
                               .FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    a.Dispose(nameof(Get));
            }
        }

        public override async Task<BusinessLayer.ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(UpdateServerStatusAsync));
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            // The context is declared outside the try block so finally can reach it; it stays null
            // if GetContextAsync throws, hence the null-conditional dispose.
            BaseModelContext DbContext = null;
            try
            {
                DbContext = (await dbContext.GetContextAsync(tranName, 60000, nameof(UpdateServerStatusAsync)));
                // The {0} and {1} placeholders are sent as parameters, with status cast to short.
                // The ServerStatus<>{0} condition leaves rows that already have this status
                // untouched, so their modified stamp is not reset. Zero affected rows is not
                // treated as an error.
                await DbContext.Database.ExecuteSqlRawAsync(@"Update Acc_Tafsil
    Set ServerStatus = {0}
    ,modified=getdate()
    Where Guid={1} And
    ServerStatus<>{0}",
                                                                            new List<object> { (short)status, guid },
                                                                            token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Errors are not rethrown; the caller finds them in the returned
                // ReturnedSaveFuncInfo.
                ret.AddReturnedValue(e, "", nameof(UpdateServerStatusAsync));
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    DbContext?.Dispose(nameof(UpdateServerStatusAsync));
            }
            return ret;
        }

        #region GetTafsilWithCode

        public override async Task<TafsilBusiness> GetAsync(Guid hesabGuid, CancellationToken token, string tranName)
        {
            Acc_ModelContext a = null;
            try
            {
                // The context is assigned inside try, so a failure to open it still reaches
                // finally, where a stays null.
                a = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAsync));
                // The token is only observed by FirstOrDefaultAsync. A context opened without a
                // transaction name is disposed in finally.
                var result = await a.Tafsil.Where(p => p.Guid == hesabGuid)
                                        .Select(p => new TafsilBusinessWithEmptyConstructor
                                        {
                                            ChangeStatus = EntityChangeSt.Edited,
                                            ContextGuid = ContextGuid,
                                            Status = p.Status,
                                            Guid = p.Guid,
                                            DeliveryMessage = p.DeliveryMessage,
                                            DeliveryShortMessage = p.DeliveryShortMessage,
                                            Code = p.Code,
                                            DateM = p.DateM,
                                            DeliveryDate = p.DeliveryDate,
                                            DeliveryId = p.DeliveryId,
                                            Description = p.Description,
                                            HType = p.HType,
                                            HostRefrenced = p.HostRefrenced,
                                            Modified = p.Modified,
                                            Name = p.Name,
                                            SerializedData = p.SerializedData,
                                            ServerStatus = p.ServerStatus,
                                            System = p.System,
                                            TafsilGroupGuid = p.TafsilGroupGuid,
                                            Account = p.Accounts.Sum(q => q.Account),
                                            IsSpecial = p.IsSpecial,
                                            Version = p.Version
                                        })
                                        .FirstOrDefaultAsync(token);
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    a?.Dispose(nameof(GetAsync));
            }
        }

        /// <summary>
        /// Tafsil rows cannot be removed through this repository; the call fails with
        /// ArgumentException before any database work.
        /// </summary>
        public override Task<BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount,
                                                                    CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Remove Data!!!");
        }
        /// <summary>
        /// Bulk deletion is refused in the same way as single removal.
        /// </summary>
        public override Task<BusinessLayer.ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Delete Range Data!!!");
        }

        #endregion GetTafsilWithCode

        #region GetWholeTafsilWithCode

        /// <summary>
        /// A lookup by numeric code always throws ArgumentException, for any code.
        /// </summary>
        public virtual async Task<TafsilBusiness> GetAsync(long tafsilCode, CancellationToken token, string tranName)
        {
#pragma warning restore CS1998 // Async method lacks 'await' operators and will run synchronously
            throw new ArgumentException("get Tafsil business not implemented!!!");
        }

        #endregion GetWholeTafsilWithCode

        /// <summary>
        /// The base overload is rejected so that callers must use the overload that takes
        /// updateAccount.
        /// </summary>
        public override Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, short tryCount,
                      CancellationToken token, string tranName)
        {
            throw new ArgumentException("SaveAsync - please fill parameter updateAccount!"); ;
        }

        public async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(
                                                                  TafsilBusiness tafsil,
                                                                  bool updateAccount,
                                                                  short tryCount,
                                                                  CancellationToken token,
                                                                  string tranName)
        {
            #region Initial Validate data


            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            // A save has to run inside a named transaction; without one it throws rather than
            // returning an error result. The context is therefore never disposed here.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            };

            #endregion

            try
            {
                
                var DbContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync));
                // The business object is mapped to a new Tafsil entity first; that entity is
                // either added as is or used as the source of values for an existing one.
                var tafsilEnt = await MapToDatabase.MapAsync(ContextGuid, tafsil, default(Tafsil), tranName, token);
                // Find looks in the context's tracked entities before querying by key, so a row
                // already loaded in this transaction is reused.
                var findTafsil = DbContext.Find<Tafsil>(tafsil.Guid);
                if (findTafsil == null)
                {
                    findTafsil = tafsilEnt;
                    tafsilEnt.Modified = DateTime.Now;
                    // A new row is only staged: no SaveChanges call is made here, so it stays
                    // pending in the transaction's context.
                    DbContext.Add(tafsilEnt);

                }
                else
                {
                   // SetValues copies the mapped entity's property values onto the tracked row;
                   // Modified is set after it so the copy cannot overwrite the new timestamp.
                   DbContext.Entry(findTafsil).CurrentValues.SetValues(tafsilEnt);
                    findTafsil.Modified = DateTime.Now;
                    // Update marks the row as modified in the context; as with Add, nothing is
                    // written until the context saves.
                    DbContext.Update(findTafsil);

                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e, "", "SaveAsync");
            }
            return ret;   
        }

        /// <summary>
        /// Each item is saved in turn through SaveAsync, and every result is merged into one. A
        /// null or empty list returns an empty result without touching the database.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> lstHesabsListTafsil,
                                                          bool updateAccount,
                                                          short tryCount,
                                                          CancellationToken token,
                                                          string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(SaveRangeAsync));
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            // The transaction name is checked here as well, so an empty name throws before the
            // loop and never reaches SaveAsync.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            };
            try
            {
                if (lstHesabsListTafsil != null && lstHesabsListTafsil.Any())
                {
                    foreach (var hesabTafsil in lstHesabsListTafsil)
                    {
                        // SaveAsync records its own errors instead of throwing, so one failed item
                        // does not stop the later ones.
                        ret.AddReturnedValue(await SaveAsync(hesabTafsil, updateAccount, tryCount, token, tranName));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e, "", nameof(SaveRangeAsync));
            }
            return ret;
        }

        public virtual async Task<BusinessLayer.ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal accountChange, short tryCount, CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(UpdateAccountAsync));
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            // An empty transaction name throws ArgumentNullException before the try block; any
            // other outcome comes back through the returned result.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            };

            try
            {
                throw new Exception("UpdateAccountAsync");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e, "", nameof(UpdateAccountAsync));
            }
            return ret;
        }

        #region Top Sayyad

        #region top entity

        /// <summary>
        /// This derived type has no members of its own. Every projection in this class builds it
        /// with an object initializer, and callers receive it typed as TafsilBusiness.
        /// </summary>
        class TafsilBusinessWithEmptyConstructor : TafsilBusiness
        {
        }

        #endregion

        #endregion Top Sayyad
    }
}
