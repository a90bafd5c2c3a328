using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A visitor (field agent) sending ads: its master/slave counts, agent flag, phone and department.
    /// </summary>
    public interface IVisitor : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        short MasterCount { get; set; }
        short SlaveCount { get; set; }
        bool IsAgent { get; set; }
        string AdvReplacement { get; set; }
        string FullName { get; set; }
        string Phone { get; set; }
        Guid DepartmentGuid { get; set; }
    }
}
