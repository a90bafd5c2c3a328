/*
 * Adds no flags of its own: the constructor only forwards config to clsBajeLevel1. A clsBajeLevel2
 * object therefore ends up with exactly the same menu flags as a clsBajeLevel1 built from the same
 * config.
 */
using AccountingDal.Access.Accounting;
using AccountingDal.Access.Interfaces;
using PacketParser.Access;

namespace AccountingDal.Access.Baje
{
    public class clsBajeLevel2 :
        clsBajeLevel1,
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
        public clsBajeLevel2(MenuAccessConfig config) : base(config)
        {

        }
    }
}
