/*
 * Declares two cheque views. IViewCheckM is the full record with issue, cheque and return dates,
 * bank, place, account number, endorsement number and guids for its document, payment, visitor and
 * processor, under all four shared contracts. IViewCheckSh is a lighter row with a customer name
 * and payment text, and takes only the guid and status contracts.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities;

public interface IViewCheckM : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
{
    string BankName { get; set; }
    Decimal Price { get; set; }
    ENUMCheck Status { get; set; }
    DateTime DateSanadM { get; set; }
    DateTime DateCheckM { get; set; }
    DateTime DateBargashtORVosolM { get; set; }
    string DateToPlace { get; set; }
    string Place { get; set; }
    string Description { get; set; }
    string Number { get; set; }
    Guid GuidSanad { get; set; }
    Guid PardakhtGuid { get; set; }
    bool Personal { get; set; }

    string HesabNum { get; set; }
    bool Aval2re { get; set; }

    long PoshtNomreh { get; set; }


    Guid VisitorGuid { get; set; }

    Guid PardazandeTafsilGuid { get; set; }
}

public interface IViewCheckSh : IHasJustGuid, IHasStatus
{
    string Number { get; set; }

    Decimal Price { get; set; }


    string BankName { get; set; }

    string CustomerFullName { get; set; }

    string PardakhtDate { get; set; }
    int IDSanad { get; set; }
    Guid GuidSanad { get; set; }
    bool Aval2re { get; set; }
    DateTime DateSarresidM { get; set; }
    string PardakhtDesc { get; set; }
}
