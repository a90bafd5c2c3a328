/*
 * Exposes one method that returns a user name; each implementation decides its source.
 */
namespace PacketParser.Entities
{
    public interface IWindowsPlatform
    {
        string GetUsername();
    }
}
