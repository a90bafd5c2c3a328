/*
 * Wraps a StiType. TypeName is its GetDisplay text translated by GetTranslate and is recomputed
 * each time it is read.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Report
{
    public class StiTypeItem
    {
        public StiType Type { get; private set; }
        public string TypeName { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public StiTypeItem(StiType _type)
        {
            this.Type = _type;
        }
    }
}
