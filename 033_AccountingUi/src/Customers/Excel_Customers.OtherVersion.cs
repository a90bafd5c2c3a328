/*
 * Saves one customer record, bound to a context identifier, together with a caller-supplied list
 * of numbers. Any save outcome or exception is folded into a single returned result rather than
 * thrown. The constructor creates the customer, so it must run before saving.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Extensions;
using Stimulsoft.Base;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Payamak_Hesabdari;
using Serilog;
using CheckPrint;

namespace AccountingUi.Customers
{
    public class Excel_Customers : IHasContext
    {

        #region Properties

        /// <summary>
        /// Created once in the constructor with the same context identifier, so every save runs in
        /// that context.
        /// </summary>
        public CusBusiness Customer { get; private set; }

        public string ContextGuid { get; private set; }

        #endregion

        #region Constructor
        public Excel_Customers(string contextGuid)
        {
            ContextGuid = contextGuid;

            Customer = new CusBusiness(contextGuid);
        }

        #endregion

        #region Save
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<TafsilNumberBusiness> lstNumbers, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (Customer is null) throw new NullReferenceException(nameof(Customer));

                // A new Guid is assigned only when none is set, so repeated saves of this instance
                // keep the same identifier.
                if (Customer.Guid == Guid.Empty) Customer.Guid = Guid.NewGuid();

                // The token is forwarded, so a cancellation surfacing as an exception lands in the
                // catch below.
                var scf = await Customer.SaveAsync(EnSystem.Accounting, false, false, (short)EnMessageType.AddCustomerInServer, true
                    , Priority.Urgent, true, cancellationToken: token
                    , lstNumbers: lstNumbers);

                res.AddReturnedValue(scf);
            }
            catch (Exception exception)
            {
                // The exception is logged with an empty message and then added to the result, so
                // callers inspect the result instead of catching.
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        #endregion
    }
}
