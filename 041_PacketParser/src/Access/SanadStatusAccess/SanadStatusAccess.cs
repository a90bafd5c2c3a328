/*
 * Declares twelve empty per-document classes, each deriving from BaseSanadStatusAccess with no
 * members of its own, so everything they hold comes from that base.
 */
using PacketParser.Access.SanadStatusAccess.DefautAccess;

namespace PacketParser.Access.SanadStatusAccess
{
    public class OrderAmaniKhorojSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderBackBuySanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderPreBuySanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderBuySanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderBackSellSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderPreSellSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderAmaniVorodSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class ManualSanadSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class PardakhtSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class ReceptionSanadStatusAccess : BaseSanadStatusAccess
    {
    }

    public class OrderZayeatSanadStatusAccess : BaseSanadStatusAccess
    {
    }
    
    /// <summary>
    /// This OrderSell class adds no tax members, unlike OrderSellDefaultSanadStatusAccess, which
    /// carries three tax status integers.
    /// </summary>
    public class OrderSellSanadStatusAccess : BaseSanadStatusAccess
    {
    }
}
