/*
 * A user account record: login and contact fields, register, last-login and expiry dates, panel
 * and SMS settings, a source type, and guids for a default depot, an access record and a default
 * customer group.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities;

public interface IUser : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
{
    Int64 AndroidIme { get; set; }

    DateTime DateRegister { get; set; }

    DateTime LastLogin { get; set; }

    /// <summary>
    /// Getter only, as with ExpireDateSh: an implementation supplies this text, and callers cannot
    /// assign it through the interface.
    /// </summary>
    string DateRegisterSh { get; }

    Guid DefDepotGuid { get; set; }

    short DepId { get; set; }

    string Description { get; set; }

    DateTime ExpireDate { get; set; }

    string ExpireDateSh { get; }

    string Mail { get; set; }

    string Mob { get; set; }

    string Name { get; set; }

    string PanelDomain { get; set; }

    string PanelPass { get; set; }

    string PanelUName { get; set; }

    string Pass { get; set; }

    string PC_Serial { get; set; }

    string Server_Parameters { get; set; }

    string SMSLine { get; set; }

    SMSSendType SmsType { get; set; }

    ENSource Type { get; set; }

    Guid UserAccGuid { get; set; }

    string UserFullName { get; set; }

    bool IsTest { get; set; }

    Guid DefaultCusGroup { get; set; }
}
