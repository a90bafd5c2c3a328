using System;

namespace PacketParser.Entities.Interfaces.Global.Tasks 
{
    /// <summary>واسطه ارتباط وظیفه و فایل</summary>
    public interface ITaskFileRelation
    {
        /// <summary>
        /// Plain link from a task to a file.
        /// </summary>
        Guid TaskGuid { get; set; }
        Guid FileGuid { get; set; }
    }
}
