/*
 * Reads and writes Moein accounting rows through an Entity Framework Core context
 * (Acc_ModelContext) that is taken from the ContextHolder by transaction name. Read methods
 * project rows straight into MoeinBusinessWithEmptyConstructor objects, or load entities and map
 * them back through this class's own MapAsync. Writes go through SaveAsync and SaveRangeAsync with
 * an explicit updateAccount flag and a non-empty transaction name; the base overloads without that
 * flag throw, and so do both removal methods. A nested mapper turns business and web objects into
 * entities. Methods that accept an empty transaction name dispose the context they opened, while a
 * named transaction keeps its context open.
 */
using EntityCache.Business.Accounting;
using JallaLio.Entities.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using JallaLio.Model;
using JallaLio.Persistence.Repository.Core;

namespace JallaLio.Persistence.Repository.Accounting
{
/// <summary>
/// Repository for Moein rows that also maps entities back to business objects, so that list mapping
/// can pass this instance to MapperUtilities.
/// </summary>
internal class MoeinPersistanceRepository : PersistenceSyncRepository<MoeinBusiness, Moein>, IMoeinRepository, IItemAsyncMapper<Moein, MoeinBusiness>
{
/// <summary>
/// Both flags are overridden to true for Moein, so the base repository treats its rows as carrying
/// Status and Modified values.
/// </summary>
public override bool HasStatus => true;

public override bool HasModified => true;

/// <summary>
/// Set once by Dispose so that a second Dispose call returns without touching the base again.
/// </summary>
public bool IsDisposed { get; private set; }
/// <summary>
/// One nested mapper instance serves all three mapping properties below; Dispose sets it to null.
/// </summary>
private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// The database-to-business mapping and the business-to-database mapping both hand out the
        /// same nested mapper object, typed through a different interface.
        /// </summary>
        public override IItemAsyncMapper<Moein, MoeinBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<MoeinBusiness, Moein> MapToDatabase
        {
            get { return Mapper; }
        }

        public override IItemMapper<Moein, MoeinBusiness> MapFromDatabaseNoneAsync
        {
            get { return Mapper; }
        }

        /// <summary>
        /// The ContextHolder goes to the base class, which exposes it as dbContext; every method
        /// asks it for a context by transaction name.
        /// </summary>
        public MoeinPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Moein rows cannot be removed through this repository: any call throws ArgumentException
        /// before touching the database.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not Remove Data!!!");
        }

        /// <summary>
        /// Bulk deletion is refused the same way as single removal, whatever guids are passed.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items,
            short tryCount, CancellationToken token,string tranName)
        {
            throw new ArgumentException("Should Not Delete Range Data!!!");
        }

        /// <summary>
        /// Loads the whole Moein entity for the guid and returns only its GardeshHesab bytes, or
        /// null when no row has that guid.
        /// </summary>
        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token,string tranName)
        {
            using (new JaegerMonitor())
            {
                    // With an empty tranName this yields a context of its own, which the finally
                    // block disposes; a named transaction's context is reused and stays open.
                    var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                try
                {
                    // FirstOrDefaultAsync returns null rather than throwing when nothing matches,
                    // and the null-conditional access then returns null as well.
                    var m = await c.Moein.FirstOrDefaultAsync(x => x.Guid == guid, token);

                        return m?.GardeshHesab;
                    }
                    catch (ThreadAbortException)
                    {
                        // ThreadAbortException is rethrown without logging; every other failure is
                        // logged before it is rethrown.
                        throw;
                    }
                    catch (Exception db)
                    {
                        Log.Error(db, "");

                        throw;
                    }

                    finally
                    {
                        // The context is disposed only when it was opened for this call alone,
                        // that is, when no transaction name was given.
                        if (string.IsNullOrEmpty(tranName))
                            await c.DisposeAsync();
                    }
            }
        }
        /// <summary>
        /// Returns Moein rows whose Code lies inside an inclusive range, where either bound may be
        /// null to leave that side open. GardeshHesab is not part of the projection.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(long? code1,long? code2, CancellationToken token,string tranName)
        {
            using (new JaegerMonitor())
            {
                    var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                try
                {
                    // No row matches unless at least one bound is above zero. With code1 = 100 and
                    // code2 = null, codes from 100 upward come back. With both bounds null, or
                    // both at 0, the result is empty. With code1 = -5 and code2 = 200, codes from
                    // -5 to 200 come back.
                    var q = from p in c.Moein
                        where (code1 > 0 || code2 > 0) && (code1 == null || p.Code >= code1.Value) &&
                              (code2 == null || p.Code <= code2.Value)
                        select new MoeinBusinessWithEmptyConstructor
                        {
                            // Each projected object is stamped with the repository's ContextGuid
                            // and marked IncicatorOnly, the same way MapAsync marks mapped
                            // objects.
                            ContextGuid = ContextGuid,
                            ChangeStatus = EntityChangeSt.IncicatorOnly,
                            Status = p.Status,
                            Guid = p.Guid,
                            DeliveryMessage = p.DeliveryMessage,
                            DeliveryShortMessage = p.DeliveryShortMessage,
                            Account = p.Account,
                            Code = p.Code,
                            DateM = p.DateM,
                            DeliveryDate = p.DeliveryDate,
                            DeliveryId = p.DeliveryId,
                            Description = p.Description,
                            HostRefrenced = p.HostRefrenced,
                            Modified = p.Modified,
                            Name = p.Name,
                            ServerStatus = p.ServerStatus,
                            System = p.System,
                            KolGuid = p.KolGuid,
                            Mahiat = p.Mahiat,
                            Peygiri = p.Peygiri,
                            Tedadi = p.Tedadi
                        };

                    // The list is materialized here, before the finally block can dispose a
                    // private context.
                    var lst = await q.ToListAsync(token);

                    return lst;
                }

                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without logging, so only real failures reach the
                    // error log.
                    throw;
                }
                catch (Exception db)
                {
                    Log.Error(db, "");

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        public Task<ReturnedSaveFuncInfo>SaveMoeinRelationTafsilLevelAsync(Guid moeinGuid,List<TafsilGroupBusiness> lst,short tryCount,CancellationToken token,string tranName)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Saves each business object in turn through SaveAsync inside the named transaction. Null
        /// entries are skipped, and the loop stops at the first result that reports an error, so
        /// objects after a failed one are not attempted.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo>SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein,bool updateAccount,short tryCount,CancellationToken token,string tranName)
        {
            // A transaction name is required because SaveAsync needs one too; the check runs here
            // so that nothing is saved before it fails.
            if(string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {
                    // A null or empty sequence returns an empty result without any database work.
                    if(lstHesabsListMoein!=null&&lstHesabsListMoein.Any())
                    {
                        foreach(var hesab in lstHesabsListMoein)
                        {
                            if(hesab!=null)
                            {
                                ret.AddReturnedValue(await this.SaveAsync(hesab,updateAccount,tryCount:tryCount,token:token,
                                    tranName));

                                // ret accumulates every result, so HasError here also reflects
                                // failures from earlier iterations.
                                if(ret.HasError)
                                    return ret;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "");

                    // SaveAsync records its own failures in its result, so this catch is reached
                    // mostly by failures while enumerating the sequence; it logs and rethrows.
                    throw;
                }

                return ret;
            }
        }

        /// <summary>
        /// The base overload cannot say whether Account may be overwritten, so callers must use the
        /// overload that takes updateAccount.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein,
            short tryCount,CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
            
        }

        /// <summary>
        /// Rejected for the same reason as the flagless SaveRangeAsync above.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, short tryCount,
            CancellationToken token, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");

        }

        /// <summary>
        /// Inserts or updates one Moein entity in the transaction's context. The changes are only
        /// tracked on the context here; this method does not call SaveChanges. updateAccount
        /// decides whether the incoming Account value may be written.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo>SaveAsync(MoeinBusiness moein,bool updateAccount,short tryCount,CancellationToken token,string tranName)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                // The check runs before the try block, so a missing transaction name throws
                // instead of being reported in the returned result.
                if(string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException("tranName");
                                


                try
                {
                        var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                        // The business object is converted by the nested mapper, which also turns
                        // a null Description into an empty string.
                        var newMoein=await this.MapToDatabase.MapAsync(ContextGuid,moein,null,tranName:tranName,token);
                            
                        // FindAsync looks up the tracked or stored entity by its key, which is the
                        // business object's Guid.
                        var oldModel=await c.FindAsync<Moein>(moein.Guid);
                            
                        if(oldModel==null)
                        {
                            // Here oldModel and newMoein are the same object, so zeroing Account
                            // on oldModel also zeroes the entity that is added next.
                            oldModel=newMoein;
                                
                            // A new row saved without updateAccount starts with Account 0 whatever
                            // value the business object carried.
                            if(!updateAccount)
                                oldModel.Account=0;
                            
                            c.Add(newMoein);
                            }
                        else
                        {
                            // A Moein row cannot be moved to another Kol: any change of KolGuid
                            // fails the save, and the exception becomes an error in the result.
                            if(oldModel.KolGuid!=moein.KolGuid)
                                throw new InvalidOperationException($"update kolGuid from ({oldModel.KolGuid}) to ({moein.KolGuid}) is not valid!");

                            // With updateAccount false the stored balance is kept. For example,
                            // stored 500 and incoming 800 leaves 500.
                            if(!updateAccount)
                                newMoein.Account=oldModel.Account;

                            // Business objects read through this repository carry no GardeshHesab,
                            // so a missing value keeps the stored one.
                            if(newMoein.GardeshHesab==null)
                                newMoein.GardeshHesab=oldModel.GardeshHesab;

                            // SetValues copies the new scalar values onto the tracked entity
                            // instead of attaching a second instance that has the same key.
                            c.Entry(oldModel).CurrentValues.SetValues(newMoein);

                            // Marks the entity as modified so that all of its columns are written
                            // when the transaction's context saves.
                            c.Update(oldModel);
                        }
                    }
                    catch (Exception ex)
                    {
                    Log.Error(ex, "");

                    // Failures are returned inside the result rather than thrown; the logging
                    // above keeps the details.
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Adds p0 to the Account of the Moein row and of its parent Kol row in the named
        /// transaction. For example, with Account 1000 and p0 = -250 the Moein row ends at 750, and
        /// its Kol row drops by 250 as well.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount,
            CancellationToken token,string tranName)
        {
            // Both rows are updated through the transaction's shared context, so a name is
            // required.
            if(string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            using(new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();

                try
                {
                        var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                        // FindAsync looks up the row by its primary key, the guid.
                        var item=await c.Moein.FindAsync(guid);
                            
                        if(item!=null)
                        {
                            item.Account+=p0;

                            // The parent Kol row is looked up through the Moein row's KolGuid so
                            // that both balances move by the same amount.
                            var q=await c.Kol.FindAsync(item.KolGuid);

                            q.Account+=p0;

                            // The Kol row is written first; its result goes into res before the
                            // Moein row is touched.
                            res.AddReturnedValue(await c.AddOrUpdateAsync(q,q.Guid));
                        }
                            
                        // If writing the Kol row failed, the Moein row is not written, and the
                        // error result is returned.
                        if(res.HasError)
                            return res;
                            
                        res.AddReturnedValue(await c.AddOrUpdateAsync(item,guid));
                    }
                    catch(Exception ex)
                    {
                    Log.Error(ex, "");

                    // Exceptions are folded into the returned result instead of propagating.
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Reads one Moein row by guid as a business object marked IncicatorOnly, without
        /// GardeshHesab.
        /// </summary>
        public override async Task<MoeinBusiness> GetAsync(Guid guid, CancellationToken token,string tranName)
        {
            using(new JaegerMonitor())
            {
                    var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                try
                {
                    // The projection builds MoeinBusinessWithEmptyConstructor inside the query, so
                    // only the listed columns are read and no entity is tracked.
                    var item = from p in c.Moein
                        where p.Guid == guid
                        select new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = EntityChangeSt.IncicatorOnly,
                            Status = p.Status,
                            Guid = p.Guid,
                            DeliveryMessage = p.DeliveryMessage,
                            DeliveryShortMessage = p.DeliveryShortMessage,
                            Account = p.Account,
                            Code = p.Code,
                            DateM = p.DateM,
                            DeliveryDate = p.DeliveryDate,
                            DeliveryId = p.DeliveryId,
                            Description = p.Description,
                            HostRefrenced = p.HostRefrenced,
                            Modified = p.Modified,
                            Name = p.Name,
                            ServerStatus = p.ServerStatus,
                            System = p.System,
                            KolGuid = p.KolGuid,
                            Mahiat = p.Mahiat,
                            Peygiri = p.Peygiri,
                            Tedadi = p.Tedadi

                        };
                        
                    // Returns null when no row matches; a second match makes SingleOrDefaultAsync
                    // throw, and the exception is logged with the guid.
                    return await item.SingleOrDefaultAsync(token);
                    }
                catch (Exception db)
                {
                    Log.Error(db, $"Guid:{guid}");

                    throw;
                }
                finally
                    {
                        if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                    }
                }
            }

        /// <summary>
        /// Reads one Moein row by its Code instead of its guid, using the same projection as the
        /// guid lookup.
        /// </summary>
        public async Task<MoeinBusiness> GetAsync(long CodeMoein, CancellationToken token,string tranName)
        {
            using(new JaegerMonitor())
            {
                    var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                try
                {
                    var item = from p in c.Moein
                        where p.Code == CodeMoein
                        select new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = EntityChangeSt.IncicatorOnly,
                            Status = p.Status,
                            Guid = p.Guid,
                            DeliveryMessage = p.DeliveryMessage,
                            DeliveryShortMessage = p.DeliveryShortMessage,
                            Account = p.Account,
                            Code = p.Code,
                            DateM = p.DateM,
                            DeliveryDate = p.DeliveryDate,
                            DeliveryId = p.DeliveryId,
                            Description = p.Description,
                            HostRefrenced = p.HostRefrenced,
                            Modified = p.Modified,
                            Name = p.Name,
                            ServerStatus = p.ServerStatus,
                            System = p.System,
                            KolGuid = p.KolGuid,
                            Mahiat = p.Mahiat,
                            Peygiri = p.Peygiri,
                            Tedadi = p.Tedadi
                        };
                        
                    return await item.SingleOrDefaultAsync(token);
                    }
                catch (Exception db)
                {
                    // A Code shared by several rows makes SingleOrDefaultAsync throw; that case is
                    // logged only at Debug level, other failures at Error level, and both are
                    // rethrown.
                    if(db.Message.Contains("Sequence contains more than one element"))
                        Log.Debug(db, $"Code:{CodeMoein}");
                    else
                        Log.Error(db, $"Code:{CodeMoein}");

                        throw;
                }
                    finally
                    {
                        if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }
        
        /// <summary>
        /// Disposes at most once; any exception from the base Dispose is logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // IsDisposed is set before base.Dispose runs, so a failing base Dispose is not
                // retried by a second call.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Searches Moein rows by free text, Kol, tafsil group and status, then maps the loaded
        /// entities through this class's MapAsync. It returns null instead of an empty list when
        /// nothing matches or when cancellation is seen before or after loading.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetAllAsync(string search, Guid? kolGuid,
            Guid? tafsilLevelGuid,CancellationToken token,bool? status, string tranName)
        {
            using (new JaegerMonitor())
            {
                    var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                try
                {
                    // A null search leaves words null, which skips the text filter; Distinct drops
                    // repeated words so that the same filter is not added twice.
                    var words = search?.RemoveCharactersForLinkSearch()?.FixString()?.SplitString()?.Distinct();

                    // The projection keeps MoeinTafsilLevelRelation so that the tafsil group
                    // filter below can look at each row's relations.
                    var q = c.Moein.Select(u => new Moein
                    {
                        MoeinTafsilLevelRelation = u.MoeinTafsilLevelRelation,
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
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        KolGuid = u.KolGuid,
                        Mahiat = u.Mahiat,
                        Peygiri = u.Peygiri,
                        Tedadi = u.Tedadi
                    });

                    // Each word adds its own Where, so every word must match. For words A and B, a
                    // row needs A in its Description, Name or Code text, and also B in one of
                    // those three.
                    if (words != null && words.Any())
                        foreach (var word in words)
                        {
                            // Empty words are skipped, because the pattern "%%" would match every
                            // row.
                            if (!string.IsNullOrEmpty(word))
                                q = q.Where(p => EF.Functions.Like(p.Description, string.Format("%{0}%", word)) ||
                                                 EF.Functions.Like(p.Name, string.Format("%{0}%", word)) ||
                                                 EF.Functions.Like(p.Code.ToString(), string.Format("%{0}%", word)));
                        }

                    // A null status returns rows of any status.
                    if (status != null)
                        q = q.Where(p => p.Status == status.Value);

                    // Both null and Guid.Empty mean no filter on Kol.
                    if (kolGuid != Guid.Empty &&kolGuid!=null)
                        q = q.Where(q => q.KolGuid == kolGuid);

                    if (tafsilLevelGuid != Guid.Empty && tafsilLevelGuid!=null)
                    {
                        q.Include(p => p.MoeinTafsilLevelRelation);

                        // Keeps only rows that have at least one relation whose TafsilGroupGuid
                        // equals the requested group.
                        q = q.Where(q => q.MoeinTafsilLevelRelation != null
                                         && q.MoeinTafsilLevelRelation.Any(tlr => tlr.TafsilGroupGuid == tafsilLevelGuid));
                    }

                    // Any runs a separate query against the database before the rows are loaded.
                    if (q != null && q.Any())
                    {
                        // Cancellation here returns null instead of throwing, the same result as
                        // an empty search.
                        if (token.IsCancellationRequested)
                            return null;

                        // ContextGuid is read once into a local before the awaits, and every
                        // mapped object receives that value.
                        var contextGuid = ContextGuid;
                        // ToListAsync is given no token, so the load itself is not cancelled; the
                        // token is only checked afterwards.
                        var db = await q.ToListAsync();

                        if (token.IsCancellationRequested)
                            return null;

                        // MapListAsync hands this instance to MapperUtilities, so each entity goes
                        // through the outer MapAsync, which sets ContextGuid and IncicatorOnly.
                        return await this.MapListAsync(contextGuid, db, token: token, tranName: tranName);
                    }
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }

                // Reached when the filtered query has no rows.
                return null;
            }
        }

        /// <summary>
        /// Looks for the first unused Moein code above startCode and below endCode. For example,
        /// with startCode 1000, endCode 1010 and codes 1001 and 1002 taken, it returns 1003.
        /// </summary>
        public async Task<long> NextCodeInGroupAsync(Guid KolGuid,long startCode, long endCode, CancellationToken token,string tranName)
        {
            using(new JaegerMonitor())
            {
                    var c = (Acc_ModelContext) (await dbContext.GetContextAsync(tranName));

                try
                {
                    // Both queries are deferred, so each Contains in the loop below runs a new
                    // database query for that candidate code.
                    var lstCodesInDataBase = c.Moein.Where(p => p.KolGuid == KolGuid).Select(q => q.Code);

                    // This query covers the codes of all Moein rows, not only those under the
                    // given Kol, so a code taken under any Kol is skipped.
                    var kolList = c.Moein.Select(q => q.Code);
                        

                    // The search starts one above startCode, so startCode itself is never returned
                    // as a free code.
                    startCode++;

                    // endCode is excluded; with startCode 1000 and endCode 1003 only 1001 and 1002
                    // are tried.
                    for (long i = startCode; i < endCode; i++)
                    {
                        if (!lstCodesInDataBase.Contains(i) && !kolList.Contains(i))
                        {
                            return i;
                        }
                    }

                    return startCode;
                }

                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Synchronous counterpart of GetAsync by guid; it returns null when no row matches.
        /// </summary>
        public override MoeinBusiness? Get(Guid guid, CancellationToken token,string tranName)
        {
            using (new JaegerMonitor())
            {
                    // GetContext is the blocking form of GetContextAsync, so this method never
                    // awaits.
                    var c = (Acc_ModelContext) dbContext.GetContext(tranName);

                try
                {
                    var q =c.Moein.Where(p => p.Guid == guid);

                    var item = q.Select(u =>
                        new MoeinBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            ChangeStatus = EntityChangeSt.IncicatorOnly,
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
                            HostRefrenced = u.HostRefrenced,
                            Modified = u.Modified,
                            Name = u.Name,
                            ServerStatus = u.ServerStatus,
                            System = u.System,
                            KolGuid = u.KolGuid,
                            Mahiat = u.Mahiat,
                            Peygiri = u.Peygiri,
                            Tedadi = u.Tedadi
                        });
                        
                    // SingleOrDefault throws when more than one row has the guid; the exception is
                    // logged and rethrown.
                    return item.SingleOrDefault();
                    }
                catch (Exception db)
                {
                    Log.Error(db, $"Guid:{guid}");

                    throw;
                }
                finally
                    {
                        // Dispose is synchronous here to match the method, and it runs only for a
                        // context this call opened itself.
                        if (string.IsNullOrEmpty(tranName))
                        c.Dispose();
                    }
                }
            }
            #region Mapper

            /// <summary>
            /// Maps an entity to a business object. A new MoeinBusiness is created only when no
            /// destination is given. GardeshHesab is not copied, matching the projections in the
            /// read methods.
            /// </summary>
            public Task<MoeinBusiness> MapAsync(string contextGuid, Moein source, MoeinBusiness? destination = null,string tranName="", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A null source gives a null result instead of an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When a destination is passed, its fields are overwritten in place and the
                    // same instance comes back.
                    if (destination == null)
                        destination = new MoeinBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.KolGuid = source.KolGuid;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Mahiat = source.Mahiat;
                    destination.System = source.System;
                    destination.Peygiri = source.Peygiri;
                    destination.Tedadi = source.Tedadi;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // Mapped objects are marked IncicatorOnly, as in the query projections.
                    destination.ChangeStatus = EntityChangeSt.IncicatorOnly;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
        }
        /// <summary>
        /// List mapping is left to MapperUtilities, which receives this instance and therefore uses
        /// the outer MapAsync for each item.
        /// </summary>
        public Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<Moein> source,
            List<MoeinBusiness>? destination = null,string tranName="", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
        }

        /// <summary>
        /// Imports web-side Moein items into the named transaction by mapping them to entities and
        /// calling AddOrUpdateAsync for each one by its Guid. Unlike the business-object
        /// SaveRangeAsync, it does not stop at the first failed item.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebMoein> items,
            CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                
                // AddOrUpdateAsync works on the transaction's shared context, so a name is
                // required; the check runs before the try block and throws.
                if(string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException("tranName");
                                
                try
                {
                        var c = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

                        // Uses the nested mapper's WebMoein-to-Moein mapping, which copies
                        // GardeshHesab and turns a null Description into an empty string.
                        var lst = await Mapper.MapListAsync(ContextGuid, items, tranName: tranName, token: token);

                        // A null or empty mapped list returns an empty result without touching the
                        // context.
                        if (lst == null || lst.Any() == false)
                        {
                            return ret;
                        }

                        foreach (var item in lst)
                        {
                            // Each item's result is added to ret, so one failure is reported while
                            // later items are still processed.
                            ret.AddReturnedValue(await c.AddOrUpdateAsync(item, token, item.Guid));
                        }
                    }
                    catch (Exception ex)
                    {
                    Log.Error(ex, "");
                    
                    // Exceptions end up inside the result, so callers must check HasError rather
                    // than catch.
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Converts business objects and web objects into Moein entities. One instance is exposed
        /// through all three mapping properties of the repository.
        /// </summary>
        private class mapper : IItemAsyncMapper<MoeinBusiness, Moein>, IItemAsyncMapper<Moein, MoeinBusiness>,
            IItemAsyncMapper<WebMoein, Moein>, IItemMapper<Moein, MoeinBusiness>
        {
            /// <summary>
            /// Maps a business object onto a new or given Moein entity, field by field, including
            /// GardeshHesab.
            /// </summary>
            public Task<Moein?> MapAsync(string contextGuid, MoeinBusiness source, Moein? destination = null,string tranName="", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new Moein();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.KolGuid = source.KolGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        // Description is never stored as null; a missing value becomes an empty
                        // string.
                        destination.Description = source.Description ?? "";
                        destination.Mahiat = source.Mahiat;
                        destination.System = source.System;
                        destination.Peygiri = source.Peygiri;
                        destination.Tedadi = source.Tedadi;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        // GardeshHesab is copied as it stands, so a null here reaches SaveAsync,
                        // which then keeps the stored value.
                        destination.GardeshHesab = source.GardeshHesab;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            public Task<MoeinBusiness?> MapAsync(string contextGuid, Moein source, MoeinBusiness? destination = null,string tranName="",
                CancellationToken token = default(CancellationToken))
            {
                return Task.FromResult(Map(contextGuid,source,destination,tranName));
            }

            public MoeinBusiness Map(string contextGuid, Moein source, MoeinBusiness? destination = null,string tranName="", CancellationToken token = default(CancellationToken))
            {
                throw new NotImplementedException("این کد نباید فراخوانی شود.");
            }

            /// <summary>
            /// Maps a list of business objects to entities by passing this mapper to
            /// MapperUtilities.
            /// </summary>
            public Task<List<Moein>> MapListAsync(string contextGuid, IEnumerable<MoeinBusiness> source,
            List<Moein>? destination = null,string tranName="", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
            }


            /// <summary>
            /// Passes this mapper to MapperUtilities for each entity in the list.
            /// </summary>
            public Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<Moein> source,
                List<MoeinBusiness>? destination = null,string tranName="", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
            }

            /// <summary>
            /// Maps a web object onto a Moein entity with the same fields and the same empty-string
            /// rule for Description as the business-object mapping.
            /// </summary>
            public Task<Moein?> MapAsync(string contextGuid, WebMoein source, Moein? destination = null,string tranName="", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new Moein();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.KolGuid = source.KolGuid;
                        destination.Code = source.Code;
                        destination.Status = source.Status;
                        // A null Description becomes an empty string here as well.
                        destination.Description = source.Description ?? "";
                        destination.Mahiat = source.Mahiat;
                        destination.System = source.System;
                        destination.Peygiri = source.Peygiri;
                        destination.Tedadi = source.Tedadi;
                        destination.Account = source.Account;
                        destination.DateM = source.DateM;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.GardeshHesab = source.GardeshHesab;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Used by the WebMoein SaveRangeAsync to convert the whole input in one call.
            /// </summary>
            public Task<List<Moein>> MapListAsync(string contextGuid, IEnumerable<WebMoein> source,
            List<Moein>? destination = null,string tranName="", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
            }
        }
        #endregion
    }
}
