using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A short form of an account of the tree (name, kind and balance), as lists of accounts show it.
    /// </summary>
    [Serializable]
    public class WebHesabTreeCompact : Serializable<WebHesabTreeCompact>, IHesabTreeCompact
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public decimal Account { get; set; }
        public bool Status { get; set; }
        public HesabType HType { get; set; }
    }
}
