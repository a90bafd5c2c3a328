/*
 * Holds one raw byte field of a frame; the frame serializers copy Data unchanged, so MaxLength is
 * stored but never pads or truncates it.
 */
namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class ByteArrayMessageBuilder : MessageBuilder
    {
        public byte[] Data { get; set; }

        /// <summary>
        /// The length is the real byte count of Data, so Data must be set before this is read.
        /// </summary>
        public override int Length { get { return Data.Length; } }

        #region *** Constructor ***
        public ByteArrayMessageBuilder() { }
        public ByteArrayMessageBuilder(string name, int order, byte[] data, int maxLength)
        {
            Name = name;
            Order = order;
            Data = data;
            MaxLength = maxLength;
        }
        #endregion

        #region ***Methods ***

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", Order, Name, MaxLength, Data);
        }
        #endregion
    }
}
