/*
 * Search modes All, FromCode2Code and SpecialCode, numbered 0 to 2.
 */
namespace PacketParser.Entities
{
    public enum SearchType : short
    {
        All = 0,

        FromCode2Code = 1,

        SpecialCode = 2
    }
}
