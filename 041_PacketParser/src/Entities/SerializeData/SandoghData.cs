namespace PacketParser.Entities.SerializeData
{
    /// <summary>
    /// Settings of a cash box kept as JSON in its tafsil's SerializedData: what a save does when the
    /// box's balance would go negative.
    /// </summary>
    public class SandoghData
    {
        /// <summary>
        /// The older flag: true lets the balance go negative. NegativeAmount replaces it.
        /// </summary>
        public bool SandoghManfi { get; set; }

        /// <summary>
        /// The result state a negative balance gives (for example Deny or a warning); null on
        /// records that only carry SandoghManfi.
        /// </summary>
        public ReturnedState? NegativeAmount { get; set; }
    }
}
