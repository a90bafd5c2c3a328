namespace EntityCache
{
    /// <summary>
    /// Supplies the bracketed placeholder tokens for voucher description templates; each property
    /// returns a fresh literal and holds no state.
    /// </summary>
    public class SanadDescParser
    {

        #region Property(s)
        /// <summary>
        /// شماره سند
        /// </summary>
        static public string SanadNo { get { return "[شماره سند]"; } }


        /// <summary>
        /// شرح سند
        /// </summary>
        static public string SanadDesc { get { return "[شرح سند]"; } }


        /// <summary>
        /// شرح سطر
        /// </summary>
        static public string SanadDetailDesc { get { return "[شرح سطر]"; } }

        #endregion
    }
}
