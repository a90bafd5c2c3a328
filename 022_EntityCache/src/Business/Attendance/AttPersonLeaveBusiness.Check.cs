namespace EntityCache.Business.Attendance
{
    public partial class AttPersonLeaveBusiness
    {
        /// <summary>
        /// Ticked in the leave requests' list (UcAttPersonLeave), to accept or reject several at once. Selection state
        /// only: it is excluded from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsChecked { get; set; }

        /// <summary>The request's kind by its display name (the full attendance report's tooltip names it so).</summary>
        public string QuiddityForDisplay => PacketParser.UtilitiesExtensions.GetDisplay(Quiddity);
    }
}
