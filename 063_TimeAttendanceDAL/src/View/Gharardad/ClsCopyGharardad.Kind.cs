namespace TimeAttendanceDAL.View.Gharardad
{
    /// <summary>How the contracts are copied into the new year: SUM, the one kind the code names (number chosen: no
    /// file shows it), gives each copy the rates set on the copy window.</summary>
    public enum CopyGharardadEnum : short
    {
        SUM = 0
    }

    public partial class ClsCopyGharardad
    {
        public CopyGharardadEnum CopyGharardadType { get; set; }
    }
}
