/*
 * The HTTP methods GET, POST, PUT, PATCH and DELETE, numbered 0 to 4.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum HttpVerb : int
    {
        Get = 0,
        Post = 1,
        Put = 2,
        Patch = 3,
        Delete = 4,
    }
}
