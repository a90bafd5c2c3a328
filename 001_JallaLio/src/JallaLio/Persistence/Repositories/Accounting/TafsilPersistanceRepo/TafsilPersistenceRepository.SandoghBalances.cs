/*
 * Reads Tafsil rows through a context obtained from eot.GetContextAsync for the given tranName:
 * one method looks up a single row by type and code, and two sum the Account column for a hesab
 * type. Each method disposes the context only when tranName is null or empty. A named transaction
 * keeps its context open for later calls that share that name. Any failure is logged with the
 * inputs and then swallowed, so callers get null or zero instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Warehouse;
using JallaLio.Interfaces.BackOffice;
using JallaLio.Model;
using JallaLio.Persistence.EntityToBusiness.Services.Accounting.TafsilPersistenceServices;
using EntityCache.Business.Accounting;
using EntityCache.Business.Warehouse;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.ReportEntities.Books;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository :
        PersistenceSyncRepository<EntityCache.Business.Accounting.TafsilBusiness, Entities.Accounting.Tafsil>,
        ITafsilRepository
    {
        /// <summary>
        /// The projection copies only the listed columns into a TafsilBusinessWithEmptyConstructor.
        /// SingleOrDefault returns null when no row matches, and throws when more than one row
        /// matches; the catch then logs the error and the method still returns null.
        /// </summary>
        public async Task<EntityCache.Business.Accounting.TafsilBusiness> GetByTypeAndCodeAsync(
            HesabType hesabType, long code, string tranName)
        {
            EntityCache.Business.Accounting.TafsilBusiness element = null;
            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName, "GetByTypeAndCodeAsync");

            // The monitor lives until the method returns, so it also covers the finally block and
            // the context disposal.
            using var monitor = new JaegerMonitor();
            try
            {
                element = context.Tafsil.Where(p => p.HType == hesabType && p.Code == code).Select(u =>
                    new TafsilBusinessWithEmptyConstructor()
                    {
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
                    }).SingleOrDefault();
            }
            catch (Exception ex)
            {
                // The log entry records the display name of the type, the code and the transaction
                // name, each on its own line, so a failed lookup can be traced to its inputs.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "HesabType:" + PacketParser.Utilities.GetDisplay(hesabType) + "\r\n" +
                                                          $"Code:{code}\r\n" +
                                                          "TranName:" + tranName);
                element = null;
            }
            finally
            {
                // The method disposes the context only when it has no transaction name. A named
                // context is still in use by the transaction that owns it, and disposing it here
                // would break later calls in that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return element;
        }
        /// <summary>
        /// Adds up Account over every Sandogh row, so two rows holding 100 and 250 give 350.
        /// </summary>
        public async Task<decimal> GetSandoghsBalanceAsync(string tranName)
        {
            decimal? element = null;
            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName, "GetSandoghsBalanceAsync");

            using var monitor = new JaegerMonitor();
            try
            {
                element = context.Tafsil.Where(w => w.HType == HesabType.Sandogh)?.Sum(s => s.Account);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A failed query yields zero, the same value an empty sum gives, so callers cannot
                // tell the two apart.
                element = default(decimal);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            // The ?? turns a null sum into zero, so callers always receive a plain decimal.
            return element??decimal.Zero;
        }
        /// <summary>
        /// Works like GetSandoghsBalanceAsync but takes any HesabType. Passing HesabType.Sandogh
        /// gives the same total, and the error log also records the type and transaction name.
        /// </summary>
        public async Task<decimal> GetBalanceOfHesabTypeAsync(HesabType type, string tranName)
        {
            decimal? element = null;
            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName, "GetBalanceOfHesabTypeAsync");
            using var monitor = new JaegerMonitor();
            try
            {
                element = context.Tafsil.Where(w => w.HType == type).Sum(s => s.Account);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,"HesabType:"+PacketParser.Utilities.GetDisplay(type)+
                                                         "\r\n"+$"TranName:"+tranName);
                element = default(decimal);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return element??decimal.Zero;
        }

        public async Task<ReturnedSaveFuncInfo> SaveSandoghAndTafsilesAsync(TafsilBusiness origin, CashDesk cashDeskDataAcc,
            EitherResult<List<TafsilBusiness>> updateLockedTafsils)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }
    }
}
