using System;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// Names the help page (a file of the attendance help, such as "New_Item8.htm") that explains
    /// the permission it is put on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class AttHelpURLAttribute : Attribute
    {
        public AttHelpURLAttribute(string url)
        {
            Url = url;
        }

        public string Url { get; }

        /// <summary>The page under the name FrmBase (029) reads it by.</summary>
        public string Text => Url;
    }
}
