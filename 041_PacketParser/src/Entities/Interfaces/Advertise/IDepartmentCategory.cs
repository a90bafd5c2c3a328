using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// The three category levels of a department's ads.
    /// </summary>
    public interface IDepartmentCategory : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid DepartmentGuid { get; set; }
        string FirstLevel { get; set; }
        string SecondLevel { get; set; }
        string ThirdLevel { get; set; }
    }
}
