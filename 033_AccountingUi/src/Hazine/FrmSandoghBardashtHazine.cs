using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;

namespace AccountingUi.Hazine
{
    /// <summary>
    /// صندوق، برداشت و هزینه: edits a cash box, or a detail account of the given kind (هزینه، سود بازرگانی), by its code,
    /// name and description, and saves it.
    /// </summary>
    public class FrmSandoghBardashtHazine : CodeNameEditForm
    {
        public FrmSandoghBardashtHazine(string contextGuid, TafsilBusiness tafsil, HesabType type)
            : base(contextGuid, PacketParser.Utilities.GetDisplay(type))
        {
            if (tafsil == null) throw new ArgumentNullException(nameof(tafsil));
            Bind(tafsil.Code, tafsil.Name, tafsil.Description, (code, name, description) =>
            {
                tafsil.HType = type;
                tafsil.Code = code;
                tafsil.Name = name;
                tafsil.Description = description;
                return tafsil.SaveAsync(EnSystem.Accounting);
            });
        }

        public FrmSandoghBardashtHazine(string contextGuid, SandoghBusiness sandogh) : base(contextGuid, "صندوق")
        {
            if (sandogh == null) throw new ArgumentNullException(nameof(sandogh));
            Bind(sandogh.Code, sandogh.Tafsil.Name, sandogh.Tafsil.Description, (code, name, description) =>
            {
                sandogh.Code = code;
                sandogh.Tafsil.Name = name;
                sandogh.Tafsil.Description = description;
                return sandogh.SaveAsync(EnSystem.Accounting, default, true, false, true);
            });
        }
    }
}
