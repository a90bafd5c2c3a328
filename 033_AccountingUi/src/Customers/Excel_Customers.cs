/*
 * Saves one customer, created for the given context, with the numbers in lstNumbers, and always
 * returns a ReturnedSaveFuncInfo instead of throwing.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Customers
{
    public class Excel_Customers : IHasContext
    {
        public CusBusiness Customer { get; private set; }
        public string ContextGuid { get; private set; }

        public Excel_Customers(string contextGuid)
        {
            ContextGuid = contextGuid;
            // The customer shares the context guid stored in ContextGuid.
            Customer = new CusBusiness(contextGuid);
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<TafsilNumberBusiness> lstNumbers, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (Customer == null)
                {
                    throw new NullReferenceException(nameof(Customer));
                }
                // An empty Guid gets a new one before saving; a set Guid is left as it is.
                if (Customer.Guid==Guid.Empty)
                {
                    Customer.Guid = Guid.NewGuid();
                }
                // The awaited save result is added to res with ReturnedState.NoInfo; lstNumbers
                // and token go straight to Customer.SaveAsync.
                res.AddReturnedValue(await Customer.SaveAsync(EnSystem.Accounting_10, false, false, 10, true,Priority.Normal, true, "", "", 60000, false, lstNumbers, 10, "", null, null, null, token), ReturnedState.NoInfo);

            }
            catch (Exception ex)
            {
                // Any exception, including the null check and cancellation, is logged and added to
                // res, so callers must check res for failure.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;

        }

    }
}
