/*
 * Holds a string and renders it behind its own length, formatted with a numeric format such as
 * "D4" or "D2". Example: "ABC" with "D4" gives "0003ABC".
 */
namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class TLV
    {
        #region Property

        public string Data
        {
            get
            {
                if (RawData == null)
                    return "";
                // A null value renders as "" rather than as a zero length.
                return Length.ToString(LengthFormat) + RawData;
            }
        }
        /// <summary>
        /// Counts characters. A value longer than the format width prints all of its digits: 120
        /// characters with "D2" give "120".
        /// </summary>
        public int Length => RawData?.Length ?? 0;

        public string LengthFormat { get; private set; } = "D4";
        public string RawData { get; private set; }

        #endregion Property

        #region Constructor

        public TLV(string rawData, string lengthFormat = "D4")
        {
            RawData = rawData;
            LengthFormat = lengthFormat;
        }

        #endregion Constructor

        #region Methods

        public string ToBcdString() => RawData.Length.ToString(LengthFormat) + RawData;

        public override string ToString()
        {
            if (RawData == null)
                return "";
            return Length.ToString(LengthFormat) + RawData;
        }
        #endregion Methods
    }
}
