/*
 * Attribute that keeps the string given to its constructor, unchanged, in the read-only Text
 * field.
 */
namespace PacketParser
{
    public static class RemoteFilePathAttribute
    {
        public class RemoteFilePath : System.Attribute
        {
            public readonly string Text;

            public RemoteFilePath(string text)
            {
                Text = text;
            }
        }
    }
}
