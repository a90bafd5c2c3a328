/*
 * Holds the bulk and single-record status updates for customer rows, each run against the
 * Acc_ModelContext that dbContext.GetContextAsync returns for the transaction name. The write
 * methods load customers by key or by price type and change one or two fields: cheque-return
 * validation, settlement-time validation, send-to-server date, server status or role. They then
 * either pass each entity to AddOrUpdateAsync, whose result is merged into a ReturnedSaveFuncInfo,
 * or mark it with Update. Exceptions inside their try blocks are logged and stored in that result
 * instead of thrown. GetByNationalCodeAsync instead rethrows, and it disposes its context only
 * when no transaction name is given.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.DataAccessCallBack;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    partial class CustomerPersistenceRepository : ICustomerRepository
    {
        #region ChangeChequeBargashtiValidationAsync
        /// <summary>
        /// تغییر وضعیت چک های برگشتی مشتریان
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="state"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> ChangeChequeBargashtiValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName)
        {
            // An empty transaction name throws here, before the try, so the caller gets the
            // exception itself rather than an error entry in the returned info.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // A null list makes lst?.Any() null and an empty list makes it false, and both
                // differ from true. Either way the method returns an empty result without ever
                // fetching a context.
                if (lst?.Any() != true) return ret;

                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;


                // Each Guid is looked up by primary key, and Guids with no row are skipped without
                // any entry in ret. If the same Guid appears twice, the same tracked entity is
                // updated and saved again.
                foreach (var item in lst)
                {
                    var customer = await dbcontext.Customers.FindAsync(item);
                    if (customer != null)
                    {
                        // Modified is stamped and ServerStatus is set to IsChanged together with
                        // the validation flag, so all three fields change in one pass.
                        customer.Modified = DateTime.Now;
                        customer.ServerStatus = ServerStatusForClient.IsChanged;
                        customer.ChequeBargashtiValidation = state;
                        // Every save result is merged into ret, so one call can hold one entry per
                        // customer found.
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(customer, customer.Guid));
                    }
                }
            }

            catch (Exception ex)
            {
                // The exception is logged and stored in ret, not rethrown, so callers have to
                // inspect the returned info. Customers handled before the failure have already
                // been passed to AddOrUpdateAsync.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        #region ChangeOrderTimeValidationAsync

        /// <summary>
        /// تغییر حجر اعتماد مشتریان
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="state"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> ChangeOrderTimeValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (lst?.Any() != true) return ret;

                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                // This follows the same flow as ChangeChequeBargashtiValidationAsync but writes
                // OrderTasvieTimeValidation. A call changes only one of the two flags and leaves
                // the other untouched.
                foreach (var item in lst)
                {
                    var customer = await dbcontext.Customers.FindAsync(item);
                    if (customer != null)
                    {
                        customer.Modified = DateTime.Now;
                        customer.ServerStatus = ServerStatusForClient.IsChanged;
                        customer.OrderTasvieTimeValidation = state;
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(customer, customer.Guid));
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        #region GetByNationalCodeAsync
        /// <summary>
        /// بازیابی یک سطر از جدول مشتریان بر مبنای کد ملی
        /// </summary>
        /// <param name="nationalCode"></param>
        /// <returns></returns>
        public async Task<CusBusiness> GetByNationalCodeAsync(string nationalCode, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here is neither logged by the
            // catch nor followed by the dispose in finally.
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // FirstOrDefaultAsync yields null when no customer has this national code, and the
                // mapper turns a null source into a null CusBusiness. A miss therefore returns
                // null rather than throwing. The query has no ordering, so if several rows share
                // the code, which one comes back is not fixed.
                return await MapFromDatabase.MapAsync(ContextGuid,
                    await dbcontext.Customers.FirstOrDefaultAsync(x => x.CodeMeli == nationalCode, token), tranName: tranName, token: token);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With no transaction name the context is disposed here. With a name it stays open
                // for later calls in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        #endregion

        #region UpdateSendToServerDateAsync

        /// <summary>
        /// بروزرسانی تاریخ ارسال مشتری به سرور
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                // A missing customer raises NullReferenceException, which the catch below turns
                // into an error entry in ret.
                var temp = await dbcontext.Customers.FindAsync(guid);
                if (temp == null)
                    throw new NullReferenceException($"customer with guid({guid}) not founded!");
                // Only SendToServerDate changes, while Modified and ServerStatus keep their
                // values. The entity is marked with Update, and no success entry is added to ret.
                temp.SendToServerDate = DateTime.Now;
                dbcontext.Update(temp);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        #region UpdateServerStatusAsync


        /// <summary>
        /// بروزرسانی وضعیت سرور مشتری
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="serverStatus"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient serverStatus, CancellationToken token, string tranName)
        {
            // This method does not check tranName, so an empty name is passed straight to
            // GetContextAsync.
            var ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                var customer = await dbcontext.Customers.FindAsync(guid);
                // A Guid with no matching row returns an empty result that carries no error entry.
                if (customer == null)
                    return ret;
                // Only ServerStatus changes here, and Modified is left as it was.
                customer.ServerStatus = serverStatus;
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(customer, guid));
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        #region UpdateRoleGuidAsync


        /// <summary>
        /// بروزرسانی نقش مشتریان با یک نوع گروه قیمتی
        /// </summary>
        /// <param name="priceType"></param>
        /// <param name="roleGuid"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(EnPriceType priceType, Guid roleGuid, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monnitor = new JaegerMonitor();

            try
            {
                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                // Every customer whose DefPrice equals priceType gets the new role. For example,
                // three such customers lead to three Update calls, and no match returns an empty
                // result.
                var customers = await dbcontext.Customers.Where(q => q.DefPrice == priceType).ToListAsync(token);
                if (customers == null || !customers.Any())
                    return ret;

                foreach (var customer in customers)
                {
                    // ServerStatus is set to IsChanged together with the new RoleGuid, while
                    // Modified is not touched.
                    customer.RoleGuid = roleGuid;
                    customer.ServerStatus = ServerStatusForClient.IsChanged;
                    dbcontext.Update(customer);
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
    }
}
