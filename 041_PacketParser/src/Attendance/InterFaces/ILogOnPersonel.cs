using System;

namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// One attendance record of a person (see WebAttLogOnPerson). Its Guid is declared here so
    /// that an implementation may keep it explicit, as WebAttLogOnPersonel does.
    /// </summary>
    public interface ILogOnPersonel
    {
        Guid Guid { get; set; }
    }
}
