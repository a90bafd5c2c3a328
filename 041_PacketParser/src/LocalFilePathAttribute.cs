/*
 * Attribute that keeps the string passed to its constructor, unchanged, in the read-only Text
 * field.
 */
namespace PacketParser
{
    public static class LocalFilePathAttribute
    {
        public class LocalFilePath : System.Attribute
        {

            public readonly string Text;

            public LocalFilePath(string text)
            {
                Text = text;
            }

        }
    }
}
