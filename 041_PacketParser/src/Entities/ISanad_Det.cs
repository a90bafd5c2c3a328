/*
 * Describes one sanad row with a moein account, an optional tafsil account, debit and credit, and
 * a quantity with an optional DecimalGuid.
 */
namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    public interface ISanad_Det : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        /// <summary>
        /// Both account links are get-only, so code using this contract cannot reassign them.
        /// </summary>
        Guid MoeinGuid { get; }
        Guid? TafsilGuid { get; }
        decimal Debit { get; set; }
        decimal Credit { get; set; }
        Guid? DecimalGuid { get; set; }
        decimal Qt { get; set; }

        string Description { get; set; }
        string Serial { get; set; }

        /// <summary>
        /// AsType and AsGuid together name the Document kind and guid behind the row.
        /// </summary>
        Document AsType { get; set; }
        Guid AsGuid { get; set; }
    }
}
