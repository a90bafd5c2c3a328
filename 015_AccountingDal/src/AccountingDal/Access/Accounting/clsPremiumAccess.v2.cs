/*
 * Extends the clsProfessionalAccess flags: after the base constructor runs, seven flags are copied
 * from config.UserAccess, and DocumentTransfer and SpecialInformation are switched on for every
 * user. There is no try/catch here, so a null access group throws out of the constructor.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Access;

namespace AccountingDal.Access.Accounting
{
    public class clsPremiumAccess : clsProfessionalAccess,
        IMenuAccess, IAghsatMenuAccess, IChequeMenuAccess, ICustomerMenuAccess, IDepotMenuAccess, IHesabMenuAccess, IKhazaneMenuAccess, IOrderMenuAccess, IPayamakMenuAccess, IProductMenuAccess, ISanadMenuAccess, ITolidMenuAccess, IUserMenuAccess, IWebMenuAccess
    {

        public clsPremiumAccess(MenuAccessConfig config) : base(config)
        {
            var acc = config.UserAccess;
            Decimal = acc.Decimal.DecimalList;
            VamPardakht = acc.Aghsat.Vam_Report;
            PrdSerialA2re = acc.Product.Product_SerialA2re;
            PrdSerial = acc.Product.Product_SerialList;
            ReportWage = acc.Wage.Wage_ShowForm;
            AnbarGardani_DataCallector = acc.AnbarGardani.AnbarGardani_Insert;
            ProductVariation = acc.ProductVariation.ProductVariation_ShowForm;
            DocumentTransfer = true;
            SpecialInformation = true;
        }
    }
}
