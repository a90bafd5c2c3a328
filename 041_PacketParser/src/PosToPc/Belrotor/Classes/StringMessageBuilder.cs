/*
 * Holds one text field of a frame together with its width and padding rule. The frame serializers
 * pad Data to MaxLength with PadChar on the chosen side. A parameterless instance serves as the
 * comparer when fields are sorted by Order.
 */
using System.Text;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class StringMessageBuilder : MessageBuilder
    {
        public string Data { get; set; }

        public Encoding Encoding { get; set; } = Encoding.ASCII;

        public bool IsPadRight { get; set; } = true;

        public override int Length
        {
            get
            {
                // Text at or over the width counts at its own length. Shorter text counts as the
                // full width only when left-padded, so "12" with width 4 gives 4 if left-padded
                // and 2 if right-padded. A null Data throws here.
                if (Data.Length >= MaxLength)
                {
                    return Data.Length;
                }
                else
                {
                    if (!IsPadRight)
                        return MaxLength;
                    return Data.Length;
                }
            }
        }

        public char PadChar { get; set; } = ' ';

        #region *** Constructor ***
        /// <summary>
        /// Used as the IComparer passed to List.Sort; its own field values play no part.
        /// </summary>
        public StringMessageBuilder() { }
        public StringMessageBuilder(string name, int order, string data, int length, Encoding encoding, bool isPadRight = true, char padChar = ' ')
        {
            Name = name;
            Order = order;
            Data = data;
            MaxLength = length;
            Encoding = encoding;
            IsPadRight = isPadRight;
            PadChar = padChar;
        }
        #endregion

        #region ***Methods***

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3} {4} {5} {6}", Order, Name, MaxLength, Encoding, IsPadRight, PadChar, Data);
        }
        #endregion
    }
}
