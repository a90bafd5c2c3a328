/*
 * Looks up one Tafsil row by its HType and Code and returns it as a TafsilBusiness. The query is
 * projected straight into a business object, and Account is summed from the row's related
 * Accounts. Both async methods get their context from dbContext by transaction name. They dispose
 * that context only when no transaction name is given, and they log any failure before rethrowing
 * it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using JallaLio.EntityConfig;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using System;
using System.Buffers;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.BaseInformation.Calendar;
using CommonLibrary.Entities;
using PacketParser.Entities.Messages;
using static EntityCache.Core.Repository.Accounting.ITafsilRepository;
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting.Cheques;


namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    /// <summary>
    /// Lets the LINQ projection build a TafsilBusiness with an object initializer. The base
    /// constructor gets the string form of Guid.Empty, but the initializer then sets Guid from the
    /// row, because initializers run after the constructor.
    /// </summary>
    class TafsilBusinessWithEmptyConstructor : TafsilBusiness
    {
        public TafsilBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {
            
        }
    }

    internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        public async Task<TafsilBusiness?> GetByTypeAndCodeAsync(HesabType hesabType, long code, string tranName = "")
        {
            TafsilBusiness? ret;
            // With an empty tranName this method owns the context and disposes it in finally. With
            // a name, the context belongs to the caller's transaction and stays open.
            Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new();
            try
            {
                // SingleOrDefault returns null when no row matches the type and code, and throws
                // when more than one matches.
                ret = db.Tafsil.Where(p => p.HType == hesabType && p.Code == code).Select(u => new TafsilBusinessWithEmptyConstructor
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
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return ret;
        }



        public async Task<decimal> TotalAccountAsync(string tranName = "")
        {
            decimal ret;
            Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new();
            try
            {
               ret = 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Same ownership rule as the lookup: only a context opened without a transaction
                // name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return ret;
        }
    }

}
