/*
 * Builds one user's menu-permission flags by running the clsPrimaryAccess constructor with the
 * same config and then overwriting some boolean menu flags from config.UserAccess. The base
 * constructor runs first, so each assignment here replaces whatever the base gave that flag. Flags
 * not named here keep the base value.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Access;
using Serilog;
using System;

namespace AccountingDal.Access.Accounting
{
    public class clsMediumAccess :
        clsPrimaryAccess, IMenuAccess,
        IAghsatMenuAccess,
        IChequeMenuAccess,
        ICustomerMenuAccess,
        IDepotMenuAccess,
        IHesabMenuAccess,
        IKhazaneMenuAccess,
        IOrderMenuAccess,
        IPayamakMenuAccess,
        IProductMenuAccess,
        ISanadMenuAccess,
        ITolidMenuAccess,
        IUserMenuAccess,
        IWebMenuAccess
    {
        public clsMediumAccess(MenuAccessConfig config) : base(config)
        {
            // Any exception while reading an access group, such as a null group, is logged and not
            // rethrown. Flags assigned before the failing line keep their new values, and the rest
            // keep the base values.
            try
            {
                var acc = config.UserAccess;
                PrdUnderPointOrder = acc.Product.Product_SeePointOrder;
                PrdCustomer = acc.Product.Product_ProductCustomer;
                CustSumSellPrice = acc.Customers.Customer_Sell_Report;
                ProductsEnteghal = acc.HavaleBeyneAnbar.HavaleBeyneAnbar_Insert;
                // A report flag is on when the user holds either the full report right or the
                // self-only right. For example, Report false and ReportSelf true gives true.
                DPTEnteghal = acc.HavaleBeyneAnbar.HavaleBeyneAnbar_Report || acc.HavaleBeyneAnbar.HavaleBeyneAnbar_ReportSelf;
                // ManualSanad_Insert also drives SanadSimpleInsert and SanadInsert below, so this
                // one right opens all three items.
                SandoghSandoghEnteghal = acc.ManualSanad.ManualSanad_Insert;
                Zayeat = acc.Zayeat.Zayeat_Insert;
                RPTZayeat = acc.Zayeat.Zayeat_Report || acc.Zayeat.Zayeat_ReportSelf;
                AddResid = acc.Resid.Resid_Insert;
                RPTResid = acc.Resid.Resid_Report || acc.Resid.Resid_ReportSelf;
                SanadSimpleInsert = acc.ManualSanad.ManualSanad_Insert;
                SanadInsert = acc.ManualSanad.ManualSanad_Insert;
                RPTKol = acc.Reports.Report_Kol;
                RasGiri = acc.Tools.Tools_RasGiri;

                AghsatM_Group = acc.Aghsat.Aghsat_M_Group;
                AghsateSH_Add_Group = acc.Aghsat.Aghsat_SH_Group;
                AghsateSH_Add = acc.Aghsat.Aghsat_SH_Insert;
                CMAghsateM_Add = acc.Aghsat.Aghsat_M_Insert;
                AghsatM_Group = acc.Aghsat.Aghsat_M_Group;
                AghsateSH = acc.Aghsat.Aghsat_SH_Report;
                AghsateM = acc.Aghsat.Aghsat_M_Report;

                RPTSanad_All = acc.Reports.Report_Asnad;

            }
            catch (Exception x)
            {

                Log.Error(x, "");
            }
        }
    }
}
