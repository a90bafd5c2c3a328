/*
 * Accept is 0 and Reject is 1, so an unset field of this short-backed type reads as Accept.
 */
namespace PacketParser.Entities;

public enum MessageStatus : short
{
    Accept,
    Reject
}
