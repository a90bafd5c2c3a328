/*
 * Describes an order document with customer contact fields, device identifiers, price type,
 * payment method and many optional MoeinGuid and TafsilGuid links for its amounts, plus the shared
 * guid, modified and status contracts. Amounts such as Sum, SumKala, Tax, Avarez, B1 to B4 and
 * every Total field have only getters. Code that uses the contract can read them but must change
 * the settable inputs, such as Discount and Keraye, to affect them.
 */
namespace PacketParser.Entities
{
    using Interfaces;
    using System;
    using PacketParser.Entities.Interfaces;

    public interface IOrder : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        decimal AfterAccount { get; set; }
        decimal BeforeAccount { get; set; }
        Guid? AghsatGuid { get; set; }
        /// <summary>
        /// AndroidIme is exposed as a string here and as AndroidImeLong below, and nothing in this
        /// contract links the two values.
        /// </summary>
        string AndroidIme { get; set; }


        long AndroidImeLong { get; set; }

        /// <summary>
        /// Avarez, like the other get-only amounts, cannot be assigned through this interface.
        /// </summary>
        decimal Avarez { get; }
        decimal B1 { get; }
        /// <summary>
        /// B1, B3 and B4 each have a MoeinGuid and a TafsilGuid link, while B2 has only
        /// B2MoeinGuid.
        /// </summary>
        Guid? B1MoeinGuid { get; set; }
        Guid? B1TafsilGuid { get; set; }
        Guid? B2MoeinGuid { get; set; }
        Guid? B3MoeinGuid { get; set; }
        Guid? B3TafsilGuid { get; set; }
        Guid? B4MoeinGuid { get; set; }
        Guid? B4TafsilGuid { get; set; }


        decimal B2 { get; }
        decimal B3 { get; }
        decimal B4 { get; }
        string BarnameNo { get; set; }
        string BazaryabFullName { get; }
        string CpuSerial { get; set; }
        DateTime DateSabt { get; }

        string Description { get; set; }
        decimal Discount { get; set; }
        decimal DiscountRows { get; }


        /// <summary>
        /// FactorType reuses the Document type that ISanad_Det uses for AsType.
        /// </summary>
        Document FactorType { get; set; }


        /// <summary>
        /// DailyFactorNo is a short, so it holds values from -32768 to 32767.
        /// </summary>
        short DailyFactorNo { get; set; }

        /// <summary>
        /// The Hazine links come in five numbered slots, each with an optional tafsil and moein
        /// guid. TotalHazine1 to TotalHazine5 below carry the same numbering.
        /// </summary>
        Guid? HazineTafsilGuid1 { get; set; }
        Guid? HazineTafsilGuid2 { get; set; }
        Guid? HazineTafsilGuid3 { get; set; }
        Guid? HazineTafsilGuid4 { get; set; }
        Guid? HazineTafsilGuid5 { get; set; }
        Guid? HazineMoeinGuid1 { get; set; }
        Guid? HazineMoeinGuid2 { get; set; }
        Guid? HazineMoeinGuid3 { get; set; }
        Guid? HazineMoeinGuid4 { get; set; }
        Guid? HazineMoeinGuid5 { get; set; }

        /// <summary>
        /// DeliveryStatus is a nullable bool, so it has three states: true, false or null.
        /// </summary>
        bool? DeliveryStatus { get; set; }

        ENSource Source { get; set; }
        string HddSerial { get; set; }
        Guid MoeinGuid { get; set; }

        /// <summary>
        /// IsTemp is get-only on orders, while IPardakht, IReception and ISanad expose it with a
        /// setter.
        /// </summary>
        bool IsTemp { get; }
        string Ip { get; set; }
        decimal Keraye { get; set; }
        Guid? FareMoeinGuid { get; set; }
        Guid? FareTafsilGuid { get; set; }
        string LkSerial { get; set; }
        /// <summary>
        /// PardakhtGuid and ReceptionGuid are nullable and get-only, so an order may have neither
        /// link, and callers cannot set either one through this contract.
        /// </summary>
        Guid? PardakhtGuid { get; }
        EnPriceType PriceType { get; set; }
        short PrintCount { get; set; }
        DateTime? PrintDate { get; set; }
        Guid? ReceptionGuid { get; }
        SanadSt SanadSt { get; set; }
        decimal Sum { get; }
        decimal SumKala { get; }
        int TasvieDay { get; set; }
        decimal Tax { get; }

        decimal TotalBazaryab { get; }
        decimal TotalDiscount { get; }
        decimal TotalHazine { get; }
        decimal TotalHazine1 { get; }
        decimal TotalHazine2 { get; }
        decimal TotalHazine3 { get; }
        decimal TotalHazine4 { get; }
        decimal TotalHazine5 { get; }
        decimal TotalSum { get; }

        Guid UserAccGuid { get; set; }

        /// <summary>
        /// The Avarez and Tax amounts each pair with an optional tafsil and moein guid, like the
        /// fare links above.
        /// </summary>
        Guid? AvarezTafsilGuid { get; set; }
        Guid? AvarezMoeinGuid { get; set; }
        Guid? TaxTafsilGuid { get; set; }
        Guid? TaxMoeinGuid { get; set; }
        string CustName { get; set; }
        string CustFamily { get; set; }
        string CustMobile { get; set; }
        string CustAddress { get; set; }
        string CustZipCode { get; set; }
        string CustTell { get; set; }


        PaymentMethod PaymentMethod { get; set; }

        string SellerFactorNo { get; set; }
    }
}
