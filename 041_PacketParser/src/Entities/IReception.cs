/*
 * Describes a reception document with dates, a user, moein account, device identifiers, payment
 * method and dependency type, plus the shared contracts. Its totals split into Naghd, Bank, Check
 * and Enteghal parts, and they and the overall Sum are all get-only.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IReception : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        bool? DeliveryStatus { get; set; }
        /// <summary>
        /// IsChecked is a plain flag, while DeliveryStatus above is nullable and so has a third
        /// state, null.
        /// </summary>
        bool IsChecked { get; set; }
        ENSource Source { get; set; }


        bool IsTemp { get; set; }
        string AndroidIme { get; set; }
        string CpuSerial { get; set; }
        DateTime Date { get; set; }
        DateTime DateSabt { get; set; }


        string Description { get; set; }

        string HddSerial { get; set; }
        Guid UserGuid { get; set; }
        Guid MoeinGuid { get; set; }
        /// <summary>
        /// TafsilGuid is get-only here, while MoeinGuid is settable.
        /// </summary>
        Guid TafsilGuid { get; }
        string Ip { get; set; }
        string LkSerial { get; set; }
        /// <summary>
        /// SanadSt is a short here, whereas IOrder, IPardakht and ISanad type it as the SanadSt
        /// enum.
        /// </summary>
        short SanadSt { get; set; }


        decimal Sum { get; }

        decimal SumNaghd { get; }



        decimal SumBank { get; }
        decimal SumCheck { get; }
        decimal SumEnteghal { get; }
        PaymentMethod PaymentMethod { get; set; }
        DependencyType DependencyType { get; set; }
    }
}
