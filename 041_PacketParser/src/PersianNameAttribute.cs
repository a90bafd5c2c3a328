/*
 * Attribute holding a display label in Text, as placed on the flags of ToolsAccess, UserAccess and
 * VisitAccess.
 */
namespace PacketParser
{
    public static class PersianNameAttribute
    {
        public class PersianName : System.Attribute
        {
            public readonly string Text;

            public PersianName(string text)
            {
                Text = text;
            }
        }
    }
}
