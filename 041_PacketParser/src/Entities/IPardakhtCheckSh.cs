/*
 * Describes a CheckSh row of a payment with a due date, a number, a bank tafsil guid, a payment
 * date and its parent MasterGuid.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IPardakhtCheckSh : IParDarDet, IHasMasterGuid
    {
        DateTime DateSaresid { get; set; }
        string Number { get; set; }

        Guid BankTafsilGuid { get; set; }
        Guid MasterGuid { get; set; }
        DateTime PardakhtDate { get; set; }


        /// <summary>
        /// Aval2re is a plain flag, and the A2re moein and tafsil guids that sit beside it are
        /// nullable.
        /// </summary>
        bool Aval2re { get; set; }

        Guid? A2re_MoeinGuid { get; set; }
        Guid? A2re_TafsilGuid { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
    }
}
