using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A production row (product, material or cost) tied to the production formula it came from,
    /// and to its place among that formula's rows.
    /// </summary>
    public interface ITolidFormulaRelation
    {
        Guid? TolidFormulaGuid { get; set; }
        short TolidFormulaIndex { get; set; }
    }
}
