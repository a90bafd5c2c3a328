/*
 * Describes one shortcut for a FormName and CashierGuid: an int key code, Func text, colours held
 * as strings, an image source, and Enable/Visable flags. Status is fixed at false and has no
 * setter.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class ShortCut : IShortCut
    {
        public string FormName { get; set; }
        public string Name { get; set; }
        public int ShortCutKey { get; set; }
        public string Func { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        public string BackColor { get; set; }
        public string ForeColor { get; set; }
        public string ImageSrc { get; set; }
        public bool Enable { get; set; }
        public bool Visable { get; set; }
        public short SubItems { get; set; }
        public DateTime Modified { get; set; }
        public bool Status => false;
        public Guid Guid { get; set; }
    }
}
