using System;

namespace PacketParser.DefaultsCoding
{
    /// <summary>
    /// Fixed ids that stand for "no tafsil" on the detail rows of an owner's withdrawal (bardasht) voucher,
    /// for a person and for an organization. Each id is stable: the same name always yields the same Guid.
    /// </summary>
    public static class Defaults
    {
        public static readonly Guid DefaultGuidForNullTafsilBardasht = Guid.Parse("25c8d517-8077-5ed6-bf69-fbd5b2fac525");
        public static readonly Guid DefaultGuidForNullTafsilBardshtOrganization = Guid.Parse("55693d16-c94a-5b36-a67e-c23598583cdb");
    }
}
