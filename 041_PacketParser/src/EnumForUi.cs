using System;

namespace PacketParser
{
    /// <summary>
    /// An enum value offered in a list control: ValueMember is bound as the selected value and
    /// DisplayMember as the text shown for it.
    /// </summary>
    public class EnumForUi<T> where T : Enum
    {
        public T ValueMember { get; set; }

        /// <summary>
        /// Computed on every read from the display name of ValueMember.
        /// </summary>
        public string DisplayMember => Utilities.GetDisplay(ValueMember);

        public override string ToString() => DisplayMember;
    }
}
