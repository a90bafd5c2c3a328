/*
 * Starts from the flags built by clsBajeLevel2, which come from clsBajeLevel1. It then takes four
 * menu items that the level-one constructor forces off and sets each from the user's own rights
 * instead.
 */
using AccountingDal.Access.Accounting;
using AccountingDal.Access.Interfaces;
using PacketParser.Access;
using Serilog;
using System;

namespace AccountingDal.Access.Baje
{
    public class clsBajeLevel3 : clsBajeLevel2,
        IMenuAccess,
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
        public clsBajeLevel3(MenuAccessConfig config) : base(config)
        {
            // If reading an access group fails, the error is logged, and the flags not yet
            // reassigned keep the level-one value of false. For example, RPTSanad_All becomes true
            // only when Report_Asnad is true and the read succeeds.
            try
            {
                var acc = config.UserAccess;

                RPTSanad_All = acc.Reports.Report_Asnad;
                PrdAnbarGardani_Report = acc.AnbarGardani.AnbarGardani_See;
                PrdAnbarGardani = acc.AnbarGardani.AnbarGardani_Insert;
                ProductVariation = acc.ProductVariation.ProductVariation_ShowForm;
            }
            catch (Exception x)
            {

                Log.Error(x, "");
            }
        }
    }
}
