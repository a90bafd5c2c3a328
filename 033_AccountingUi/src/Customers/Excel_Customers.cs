using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.QueryCache;
using EntityCache.Structurals;
using PacketParser.BusinessLayer;
using PacketParser.DataLayer.CacheDB.Query;
using PacketParser.Entities;
using PacketParser.Entities.Business;
using PacketParser.Entities.EntityQuery;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Managers;
using PacketParser.Extensions;
using PacketParser.Managers;
using PacketParser.ServicesLocator;
using PacketParser.Utitlities.BaseInformations;
using PacketParser.Utitlities.DbUtilities;
using PacketParser.Utitlities.JConvertPattern;
using PacketParser.Utitlities.TypeManager;
using PacketParser.Utitlities.Utilities;
using PayamakDAL.Entities;
using PayamakDAL.Entities.Business;
using PayamakDAL.Entities.Cores;
using PayamakDAL.Entities.EntityQuery;
using PayamakDAL.Entities.Leasings;
using PayamakDAL.Entities.Partners;
using PayamakDAL.Entities.Pos;
using PayamakDAL.Entities.Private19;
using PayamakDAL.Entities.Restaurants;
using PayamakDAL.Entities.Sanatis;
using PayamakDAL.Entities.Tavanir;
using PayamakDAL.Entities.Tolls.Hiper;
using PayamakDAL.Entities.Tolls.Roozbeh;
using PayamakDAL.Entities.Tolls.Tarazu;
using PayamakDAL.Entities.TrashManagments;
using PayamakDAL.Entities.YearTransferServices;
using PayamakDAL.Enums;
using PayamakDAL.Enums.Business;
using PayamakDAL.Enums.Managers;
using PayamakDAL.Utilities.BaseInformations;
using PayamakDAL.Utilities.DbUtilities;
using PayamakDAL.Utilities.JConvertPattern;
using PayamakDAL.Utilities.TypeManager;
using PayamakDAL.Utilities.Utilities;
using ServicesLocator;
using Stimulsoft.Base;
using Stimulsoft.Base.Json.Linq;
using Stimulsoft.Data;
using Stimulsoft.Report.Controls;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Viewer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Entities;
using TimeAttendanceDAL.Entities.Business;
using Payamak_Hesabdari;
using Serilog;
using PacketParser.Utitlities;
using CheckRPT.Core;
using CheckPrint;
using Telerik.WinControls.UI;
using PayamakDAL.Entities.Charities;
using PayamakDAL.Entities.CoWrks;
using PayamakDAL.Entities.Portals;
using PayamakDAL.Entities.WareHouses;
using PayamakDAL.Entities.Schools;
using PayamakDAL.Entities.Villa.Private;
using PayamakDAL.Entities.Websites;
using PayamakDAL.Entities.SelfServices;
using PayamakDAL.Enums.Partners;
using AccountingUi.Accounting.GroupHesabTafsili.Cores.Components;
using PacketParser.DataLayer.DbSelector;
using PacketParser.DataLayer.DapperDBs.Queries;

namespace AccountingUi.Customers
{
    public class Excel_Customers : IHasContext
    {

        #region Properties

        public CusBusiness Customer { get; private set; }

        public string ContextGuid { get; private set; }

        #endregion

        #region Constructor
        public Excel_Customers(string contextGuid)
        {
            ContextGuid = contextGuid;

            // The customer shares this importer's context.
            Customer = new CusBusiness(contextGuid);
        }

        #endregion

        #region Save
        /// <summary>
        /// Saves the held customer and its ledger numbers in one call. The outcome, or the caught
        /// exception, is returned in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<TafsilNumberBusiness> lstNumbers, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (Customer is null) throw new NullReferenceException(nameof(Customer));

                // A customer with no identifier gets a fresh one before saving. An existing
                // identifier is kept as is, so the saved record always carries a non-empty Guid.
                if (Customer.Guid == Guid.Empty) Customer.Guid = Guid.NewGuid();

                // The ledger numbers are handed to the customer's own save, so they are stored
                // together with it rather than in a separate step.
                var scf = await Customer.SaveAsync(EnSystem.Accounting, false, false, (short)EnMessageType.AddCustomerInServer, true
                    , Priority.Urgent, true, cancellationToken: token
                    , lstNumbers: lstNumbers);

                res.AddReturnedValue(scf);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Every failure, including a cancelled token or the null check above, ends up
                // here. The method does not throw, so callers must inspect the returned result
                // rather than rely on an exception.
                res.AddReturnedValue(exception);
            }
            return res;
        }

        #endregion
    }
}
