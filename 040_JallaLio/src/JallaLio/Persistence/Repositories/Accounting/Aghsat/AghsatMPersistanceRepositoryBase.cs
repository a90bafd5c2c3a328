/*
 * Reads and writes AghsatM rows through an Entity Framework Core context and converts them to and
 * from AghsatMBusiness objects. Each method gets its context from the holder by transaction name
 * and runs a LINQ query. It then maps the rows with the nested MapperClass. The context is
 * disposed in finally only when no transaction name was given, so a context opened under a
 * transaction stays usable for later calls in that transaction. One Mapper instance serves both
 * mapping directions and is set to null by Dispose, so the mapping properties return null after
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Model;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Books;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Aghsat;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Enums.Collects;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.WebErrorLog;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Aghsat
{
    public class AghsatMPersistanceRepositoryBase : PersistenceSyncRepository<AghsatMBusiness, AghsatM>,
        IAghsatMRepository
    {
        /// <summary>
        /// Set to true before base.Dispose runs, so a second Dispose call returns at once and does
        /// not dispose the base twice.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Clears the shared Mapper, so MapFromDatabase and MapToDatabase yield null after this
        /// call. Any exception is logged and swallowed, so Dispose itself never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Both directions return the same MapperClass instance, which implements both mapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<AghsatM, AghsatMBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<AghsatMBusiness, AghsatM> MapToDatabase => Mapper;

        /// <summary>
        /// No synchronous mapper exists, so reading this property throws.
        /// </summary>
        public override IItemMapper<AghsatM, AghsatMBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        MapperClass Mapper { get; set; } = new MapperClass();

        public AghsatMPersistanceRepositoryBase(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Finds the row with the highest Id2 by sorting descending and taking one, then returns
        /// that value plus one. For example, stored Id2 values 3, 7 and 5 give 8, and an empty
        /// table gives 0 + 1 = 1.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            // With an empty tranName the holder's context is private to this call and is disposed
            // in finally. With a tranName it belongs to that transaction.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            // The monitor is disposed when the method exits, after the finally block has run.
            using var jmo = new JaegerMonitor("NextId2Async");
            try
            {
                var findLast =
                    await (from q in dbContext.AghsatM orderby q.Id2 descending select q).Take(1)
                        .SingleOrDefaultAsync(token);

                var ret = (findLast?.Id2 ?? 0) + 1;

                return ret;
            }
            catch(ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // A context tied to a named transaction is left open for the caller's later steps.
                // Disposing it here would break the rest of that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }


        /// <summary>
        /// Returns the first row whose GuidGroup matches. The query has no ordering, so with
        /// several rows in a group the database decides which one comes back. When nothing matches,
        /// data is null and the mapper returns null. Errors go to WebErrorLog rather than Serilog
        /// before being rethrown.
        /// </summary>
        public async Task<AghsatMBusiness> GetByGroupGuidAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

            try
            {
                var data =
                    await (from p in dbContext.AghsatM where p.GuidGroup == groupGuid select p).FirstOrDefaultAsync(
                        token);


                var ret = await MapFromDatabase.MapAsync(ContextGuid, data, tranName: tranName, token: token);

                return ret;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }


        /// <summary>
        /// A row counts as not paid when its ReceptionGuid is null or Guid.Empty. Optional
        /// TafsilGuid and HType conditions narrow the set. A null argument adds no condition.
        /// </summary>
        public async Task<List<AghsatMBusiness>> GetAllNotPayedAsync(Guid? hGuid, HesabType? hesabType,
                                                                     CancellationToken token,
                                                                     string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using var jmo = new JaegerMonitor("GetAllNotPayedAsync");
            try
            {
                // Both null and Guid.Empty must be tested because either value can mean that no
                // reception is linked.
                var q = dbContext.AghsatM.Where(q => q.ReceptionGuid == null || q.ReceptionGuid == Guid.Empty);

                if (hGuid != null)
                    q = q.Where(q => q.TafsilGuid == hGuid.Value);
                // Both sides are cast to int, so the HType column and the HesabType enum are
                // compared by their numeric values.
                if (hesabType != null)
                    q = q.Where(q => (int)q.HType == (int)hesabType);

                var mapper = this.MapFromDatabase;
                var contextGuid = this.ContextGuid;
                var lst = await q.ToListAsync(token);

                // List mapping calls the single-item MapAsync of the same MapperClass for each
                // row.
                var ret = await mapper.MapListAsync(contextGuid, lst, tranName: tranName, token: token);
                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        /// <summary>
        /// Builds the query from the filter, adding only the conditions that are set. It projects
        /// the rows straight into business objects on the database side and computes AghsatStatus
        /// there. It then applies the optional status filter and the ordering in memory. It returns
        /// null instead of throwing when cancellation is requested at any checkpoint.
        /// </summary>
        public async Task<IEnumerable<AghsatMBusiness>> GetAllAsync(CancellationToken token, AghsatMFilter filter, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using var jmo = new JaegerMonitor("GetAllAsync");

            try
            {
                var q = dbContext.AghsatM.AsQueryable();
                if (filter != null)
                {
                    // Cancellation returns null rather than throwing OperationCanceledException,
                    // so callers must treat null as a cancelled read.
                    if (token.IsCancellationRequested)
                        return null;

                    // A PardakhtType of 0 means no payment-type filter. Any other value is
                    // compared to TypePardakht as an int.
                    if (filter.PardakhtType != 0)
                        q = q.Where(q => q.TypePardakht == (int)filter.PardakhtType);

                    // A null or Guid.Empty TafsilGuid is treated as no filter. The same rule holds
                    // for the group, customer-group and reception filters below.
                    if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                        q = q.Where(q => q.TafsilGuid == filter.TafsilGuid);

                    if (filter.GroupGuid != null && filter.GroupGuid != Guid.Empty)
                        q = q.Where(q => q.GuidGroup == filter.GroupGuid);


                    // Both date bounds are inclusive. With DateFrom equal to DateTo, only rows
                    // whose DateSarResid equals that exact value remain.
                    if (filter.DateFrom != null)
                        q = q.Where(q => q.DateSarResid >= filter.DateFrom);

                    if (filter.DateTo != null)
                        q = q.Where(q => q.DateSarResid <= filter.DateTo);

                    // Filters through the Tafsils navigation to the linked Customer's GroupGuid,
                    // so the condition becomes a join in the generated SQL.
                    if (filter.CusGroupGuid != null && filter.CusGroupGuid != Guid.Empty)
                        q = q.Where(q => q.Tafsils.Customer.GroupGuid == filter.CusGroupGuid);

                    if (filter.ReceptionGuid != null && filter.ReceptionGuid != Guid.Empty)
                        q = q.Where(q => q.ReceptionGuid == filter.ReceptionGuid);

                    // The Any check skips a null or empty list. Otherwise Contains turns into an
                    // IN list over TafsilGuid.
                    if (filter?.TafsilGuidList?.Any() == true)
                        q = q.Where(q => filter.TafsilGuidList.Contains(q.TafsilGuid));
                }


                if (token.IsCancellationRequested)
                    return null;
                // AghsatStatus is computed inside the projection. Status false gives Rad.
                // Otherwise, no ReceptionGuid, no Receptions row, or all four sums at zero give
                // Confirmed, and anything else gives Bastankar. For example, Status true with a
                // linked reception whose SumBank is 500 yields Bastankar. CustomerFirstNumber
                // takes the first TafsilNumber with no ordering.
                var ret = q != null
                              ? await (from p in q
                                  select new AghsatMBusinessWithEmptyConstructor
                                  {
                                      Status = p.Status,
                                      ContextGuid = this.ContextGuid,
                                      DateSarResid = p.DateSarResid,
                                      DeliveryDate = p.DeliveryDate,
                                      DeliveryId = p.DeliveryId,
                                      DeliveryMessage = p.DeliveryMessage,
                                      DeliveryShortMessage = p.DeliveryShortMessage,
                                      Description = p.Description,
                                      Guid = p.Guid,
                                      HostRefrenced = p.HostRefrenced,
                                      Modified = p.Modified,
                                      MoeinGuid = p.MoeinGuid,
                                      Price = p.Price,
                                      ServerStatus = p.ServerStatus,
                                      TafsilGuid = p.TafsilGuid,
                                      UserGuid = p.UserGuid,
                                      ReceptionGuid = p.ReceptionGuid,
                                      AghsatStatus =
                                          !p.Status
                                              ? EnAghsatMStatus.Rad
                                              : (p.ReceptionGuid ?? Guid.Empty) == Guid.Empty ||
                                                p.Receptions == null ||
                                                (p.Receptions.SumNaghd == 0 && p.Receptions.SumBank == 0 &&
                                                 p.Receptions.SumCheck == 0 && p.Receptions.SumEnteghal ==
                                                 0)
                                                  ? EnAghsatMStatus.Confirmed
                                                  : EnAghsatMStatus.Bastankar,
                                      Count = p.Count,
                                      Date = p.Date,
                                      GuidGroup = p.GuidGroup,
                                      HType = p.HType,
                                      Id2 = p.Id2,
                                      Mounth = p.Mounth,
                                      PriceMande = p.PriceMande,
                                      PriceSum = p.PriceSum,
                                      TypePardakht = p.TypePardakht,
                                      CustomerFirstNumber = p.Tafsils.TafsilNumber
                                          .FirstOrDefault().CalcedNumber.ToString()
                                  }).ToListAsync(token)
                              : null;

                if (token.IsCancellationRequested)
                    return null;

                // AghsatStatus is a computed value, not a column, so the status filter can only
                // run in memory after the list is loaded.
                if (filter?.Status != null)
                    ret = ret?.Where(p => p.AghsatStatus == filter.Status).ToList();

                // The ordering uses DateSarResidSh on the business objects, so it runs in memory.
                // The result is a lazy OrderBy over the loaded list.
                return ret?.OrderBy(o => o.DateSarResidSh);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }



        /// <summary>
        /// Looks a row up by Id2. The explicit null check returns null for a missing Id2 before the
        /// mapper is called.
        /// </summary>
        public async Task<AghsatMBusiness> GetAsync(int id2, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            try
            {
                var data =
                    await (from p in dbContext.AghsatM where p.Id2 == id2 select p).FirstOrDefaultAsync(token);

                if (data == null)
                    return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, data, tranName: tranName, token: token);

                return ret;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }


        
        /// <summary>
        /// A transaction name is required. The check sits outside the try, so a missing name throws
        /// ArgumentNullException instead of being recorded in the result. Every later failure is
        /// logged and added to the returned ReturnedSaveFuncInfo instead of being thrown. The
        /// context is never disposed here because it belongs to the caller's transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(AghsatMBusiness item, short tryCount,
                                                                   CancellationToken token,
                                                                   string tranName)
        {
            using var jmo = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

                // Mapping to the entity also resolves MoeinGuid asynchronously, so this await can
                // fail before any database work starts.
                var newItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);

                // AddOrUpdateAsync is keyed on the mapped item's Guid, and its result is merged
                // into ret.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(newItem, newItem.Guid));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }





        /// <summary>
        /// Counts the unpaid rows for one tafsil, using the same null-or-empty ReceptionGuid rule
        /// as GetAllNotPayedAsync. The count runs synchronously. Only the context fetch and the
        /// disposal are awaited.
        /// </summary>
        public async Task<int> GetCountByHGuidAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

            try
            {
                return dbContext.AghsatM.Count(q => q.TafsilGuid == tafsilGuid && (q.ReceptionGuid == null ||
                                                                                   q.ReceptionGuid == Guid.Empty));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter,
                                                                     CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<IEnumerable<AghsatMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2,
                                                                                  CancellationToken token,
                                                                                  string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps both ways by copying each field, with some differences between the directions.
        /// Toward the entity, MoeinGuid is recomputed and MetaData is written as a string. Toward
        /// the business object, MetaData is parsed from JSON and ChangeStatus is reset.
        /// </summary>
        public class MapperClass : IItemAsyncMapper<AghsatMBusiness, AghsatM>,
                                   IItemAsyncMapper<AghsatM, AghsatMBusiness>
        {
            public async Task<AghsatM> MapAsync(string contextGuid, AghsatMBusiness source,
                                                AghsatM destination = null,
                                                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination object was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A destination passed in is updated in place. Only a missing one is created
                    // fresh.
                    if (destination == null)
                        destination = new AghsatM
                        {

                        };

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.TafsilGuid = source.TafsilGuid;
                    // MoeinGuid is not copied from the source. It comes from GetMoeinGuidAsync for
                    // EnSystem.CusRest, so the stored value follows that lookup rather than the
                    // object's own field.
                    destination.MoeinGuid = await source.GetMoeinGuidAsync(EnSystem.CusRest);
                    destination.HType = source.HType;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.Checked = source.Checked;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.Count = source.Count;
                    destination.GuidGroup = source.GuidGroup;
                    destination.PriceMande = source.PriceMande;
                    destination.PriceSum = source.PriceSum;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // A null MetaData is stored as an empty string, so the column never receives
                    // null from this mapper.
                    destination.MetaData = source.MetaData?.ToString(false) ?? "";
                    destination.RasGiriType = source.RasGiriType;
                    destination.VajhEltezam = source.VajhEltezam;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }

            public async Task<AghsatMBusiness> MapAsync(string contextGuid, AghsatM source,
                                                        AghsatMBusiness destination = null,
                                                        string tranName = "",
                                                        CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new AghsatMBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.HType = source.HType;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.Checked = source.Checked;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.Count = source.Count;
                    destination.GuidGroup = source.GuidGroup;
                    destination.PriceMande = source.PriceMande;
                    destination.PriceSum = source.PriceSum;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // A freshly loaded object is marked NotChanged, so it starts with no pending
                    // change.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    // MetaData is parsed from the stored JSON text into AghsatMMetaData, the
                    // reverse of the ToString call in the other direction.
                    destination.MetaData = source.MetaData.FromJson<AghsatMMetaData>();
                    destination.RasGiriType = source.RasGiriType;
                    destination.VajhEltezam = source.VajhEltezam;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }
            /// <summary>
            /// Delegates to the MapListAsync extension, passing this mapper so each item goes
            /// through the single-item MapAsync above.
            /// </summary>
            public Task<List<AghsatM>> MapListAsync(string contextGuid,
                                                    IEnumerable<AghsatMBusiness> source,
                                                    List<AghsatM> destination = null, string tranName = "",
                                                    CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
            }

            /// <summary>
            /// Same list delegation for the entity-to-business direction, used by
            /// GetAllNotPayedAsync.
            /// </summary>
            public Task<List<AghsatMBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatM> source,
                                                            List<AghsatMBusiness> destination = null,
                                                            string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
            }
        }
    }
}
