/*
 * Attribute that stores the string passed to its constructor, as is, in the read-only Text field.
 */
namespace PacketParser
{
    public static class TelegramNameAttribute
    {
        public class TelegramName : System.Attribute
        {
            public readonly string Text;

            public TelegramName(string text)
            {
                Text = text;
            }
        }
    }
}
