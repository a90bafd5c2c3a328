/*
 * Describes a check row of a reception with bank name, account and check numbers, a personal flag,
 * PoshtNomreh, a date, an ENUMCheck status and the parent MasterGuid.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IReceptionCheck : IParDarDet, IHasMasterGuid
    {
        string BankName { get; set; }
        string HesabNum { get; set; }
        string Number { get; set; }
        bool Personal { get; set; }
        long PoshtNomreh { get; set; }
        DateTime Date { get; set; }
        ENUMCheck Status { get; set; }
        Guid MasterGuid { get; set; }


        /// <summary>
        /// The A2re fields are all nullable, so a check can leave them empty whatever the Aval2re
        /// flag says.
        /// </summary>
        Guid? A2re_PardazandeTafsilGuid { get; set; }

        Guid? A2re_PardazandeMoeinGuid { get; set; }
        DateTime? A2re_ReceptionDate { get; set; }
        bool Aval2re { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
    }
}
