/*
 * Saves a batch of customers together with their tafsil numbers, assigns one role to a set of
 * customers, and rebuilds each customer's phone-number text from its tafsil numbers. Each method
 * runs in the context of the named transaction and returns failures inside a ReturnedSaveFuncInfo;
 * only an empty tranName is thrown. For set-based SQL, a list of customer Guids is stored through
 * StimulQueryBusiness.SaveAsync, and the query joins StimulQuery on the returned reference id to
 * reach those Guids.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    partial class CustomerPersistenceRepository
    {
        #region SaveRangeAsync
        /// <summary>
        /// ذخیره و بروزرسانی یک سری از اشخاص
        /// </summary>
        /// <param name="items"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebCus> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                // The incoming web items are mapped to database entities before anything is
                // written.
                var lst = await Mapper.MapListAsync(ContextGuid, items, tranName: tranName, token: token);


                foreach (var item in lst)
                {
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid));
                    // The loop stops at the first failed customer, and the tafsil number step is
                    // skipped. Customers already added earlier in the loop stay in the context.
                    if (ret.HasError)
                        return ret;
                }

                // The numbers are built from the original web items, not the mapped list. Each one
                // gets its customer's Guid as TafsilGuid.
                var TafsilNumbersDbItems = MapWebCusToTafsilNumbers(items);

                var customerGuids = items?.Select(q => q.Guid)?.ToList();

                token.ThrowIfCancellationRequested();

                var refrenceId = await StimulQueryBusiness.SaveAsync(ContextGuid, customerGuids);
                refrenceId.throwExceptionIfError();

                // Every stored number of these customers is deleted before the new set is added.
                // The new set then replaces the old one, so a number dropped on the client does
                // not remain in the table.
                var deleCmd = $"Delete from Acc_TafsilNumbers Where TafsilGuid in (Select Guid From StimulQuery where RefrencedId={refrenceId.value})";
                ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync(deleCmd, null, tranName, token, "", CommandType.Text, 30));


                token.ThrowIfCancellationRequested();
                foreach (var ten in TafsilNumbersDbItems)
                {
                    token.ThrowIfCancellationRequested();
                    // The number rows are matched by the pair TafsilGuid and OriginalNumber.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(ten, ten.TafsilGuid, ten.OriginalNumber));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Flattens the numbers of all customers into one list. For example, customers with two and
        /// one numbers give three rows.
        /// </summary>
        private List<TafsilNumber> MapWebCusToTafsilNumbers(List<WebCus> lst)
        {
            return lst.Select(cus =>
            {
                return cus.TafsilNumbers.Select(q => new TafsilNumber
                {
                    CalcedNumber = q.CalcedNumber,
                    OriginalNumber = q.OriginalNumber,
                    Prefix = q.Prefix,
                    TafsilGuid = cus.Guid,
                    Title = q.Title
                });
            }).SelectMany(p => p).ToList();
        }

        #endregion

        #region UpdateRoleGuidAsync

        public async Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(List<Guid> customerList, Guid roleGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // An empty list or an empty role Guid returns an empty result without opening a
                // context.
                if (customerList?.Any() != true || roleGuid == Guid.Empty) return res;

                var Context = await dbContext.GetContextAsync(tranName);
                var refrenceId = await StimulQueryBusiness.SaveAsync(ContextGuid, customerList);
                res.AddReturnedValue(refrenceId);
                // A failed reference-id save stops the method before the update runs.
                if (res.HasError)
                    return res;

                var cmd = $"update Acc_Customer set RoleGuid='{roleGuid}' from Acc_Customer inner join StimulQuery on StimulQuery.Guid=Acc_Customer.Guid where StimulQuery.RefrencedId={refrenceId.value}";

                res.AddReturnedValue(await Context.ExecuteNoneQueryAsync(cmd, null, tranName, token, "", CommandType.Text, 30));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

        #region UpdatePhoneNumbersAsync

        public async Task<ReturnedSaveFuncInfo> UpdatePhoneNumbersAsync(CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var Context = await dbContext.GetContextAsync(tranName, 300000);
                Acc_ModelContext dbcontext = (Acc_ModelContext)Context;

                // Only customers that have at least one tafsil number are loaded. The PhoneNumbers
                // of all other customers stay as they are.
                var customers = await dbcontext.Customers.Include(q => q.Tafsil).Include(q => q.Tafsil.TafsilNumber).Where(q => q.Tafsil.TafsilNumber != null && q.Tafsil.TafsilNumber.Any()).ToListAsync();

                // Cancellation is checked once, before any customer is changed.
                if (customers == null || !customers.Any() || token.IsCancellationRequested) return res;

                foreach (var customer in customers)
                {
                    // The CalcedNumber values are joined with commas. For example, "111" and "222"
                    // become "111,222".
                    customer.PhoneNumbers= string.Join(",", customer.Tafsil.TafsilNumber.Select(p => p.CalcedNumber));
                    customer.Modified =DateTime.Now;
                    customer.ServerStatus = ServerStatusForClient.IsChanged;
                }

                // The rows are only marked as updated in the context. Whoever owns the tranName
                // context must save it.
                dbcontext.UpdateRange(customers);

            }

            catch (Exception ex)
            {
                Log.Error(ex, "");

                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion
    }
}
