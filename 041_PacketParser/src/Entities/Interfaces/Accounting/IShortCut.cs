/*
 * Declares a per-CashierGuid entry that binds an int ShortCutKey and a Func string on a FormName.
 * It also holds BackColor and ForeColor strings, an ImageSrc, Enable and Visable flags and a short
 * SubItems count.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IShortCut : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string FormName { get; set; }
        string Name { get; set; }
        int ShortCutKey { get; set; }
        string Func { get; set; }
        Guid CashierGuid { get; set; }
        string Description { get; set; }
        string BackColor { get; set; }
        string ForeColor { get; set; }
        string ImageSrc { get; set; }
        bool Enable { get; set; }
        bool Visable { get; set; }
        short SubItems { get; set; }

    }
}
