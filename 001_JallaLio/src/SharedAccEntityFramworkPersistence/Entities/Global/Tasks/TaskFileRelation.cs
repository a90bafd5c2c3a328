/*
 * Maps one row of table Global_TaskFileRelation, which links a task to a file through the TaskGuid
 * and FileGuid columns; Tasks and FileInfo hold the related task and file objects.
 */
using JallaLio.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    [Table("Global_TaskFileRelation")]
    public class TaskFileRelation : global::PacketParser.Entities.Interfaces.Global.Tasks.ITaskFileRelation
    {

        #region Properties

        #region TaskGuid
        public Guid TaskGuid { get; set; }
        #endregion TaskGuid
        #region FileGuid
        public Guid FileGuid { get; set; }
        #endregion FileGuid

        #endregion Properties

        #region Tasks
        public TaskClass Tasks { get; set; }
        public FileInfo FileInfo { get; set; }
        #endregion Tasks

    }
}
