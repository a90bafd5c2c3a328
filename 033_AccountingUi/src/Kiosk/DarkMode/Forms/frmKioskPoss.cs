using AccountingUi.Sell_.Classes;
using EntityCache.Business;
using PacketParser.Entities;
using Pos2PC;
using Pos2PC.Classes;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    /// <summary>
    /// The kiosk's card-terminal window: the suite's terminal window (Pos2PC's FRMPos) for the
    /// kiosk's terminal settings, its sum already in rials, and the order and payment it is for.
    /// </summary>
    public class frmKioskPoss : FRMPos
    {
        public OrderBusiness Order { get; }
        public string Description { get; }
        public PaymentModel Payment { get; }

        public frmKioskPoss(string contextGuid, PossConfig config, OrderBusiness order, string description, PaymentModel payment = null)
            : base(contextGuid, config.BankName, config.ConnectionType, config.SerialPortNameIp, config.BaudRateTcpPortNo,
                config.Price, config.TextOnCustomerFish, config.TextOnStoreFish, EnCurreny.Rial)
        {
            Order = order;
            Description = description;
            Payment = payment;
        }
    }
}
