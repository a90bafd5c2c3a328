/*
 * GotoStartPage is 0, so an unset value of this type means the start page.
 */
namespace PacketParser.Entities;

public enum PagingPosition
{
    GotoStartPage = 0,

    GotoEndPage = 1
}
