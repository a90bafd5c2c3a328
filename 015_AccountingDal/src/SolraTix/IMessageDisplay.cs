/*
 * Lets code show a plain message or a typed notification with a status, and request application
 * exit.
 */
using PacketParser.Entities;

namespace SolraTix
{
    public interface IMessageDisplay
    {
        void SetMessage(string message);
        void SetNotification(EntityPart type, string Message, string Desc, MessageStatus st);
        void ApplicationExit();
    }
}
