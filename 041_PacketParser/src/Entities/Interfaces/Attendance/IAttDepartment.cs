using System;

namespace PacketParser.Entities.Interfaces.Attendance
{
    /// <summary>
    /// واسطه بخش حضور و غیاب
    /// </summary>
    public interface IAttDepartment : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        /// <summary>
        /// نام بخش حضور و غیاب
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// مدیر بخش حضور و غیاب
        /// </summary>
        Guid? AdminGuid { get; set; }
        /// <summary>
        /// تاریخ ساخت بخش حضور و غیاب
        /// </summary>
        DateTime CreatedDate { get; set; }
    }
}
