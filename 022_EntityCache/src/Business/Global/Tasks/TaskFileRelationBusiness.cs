/*
 * Holds one task-to-file link as two GUIDs, plus the context identifier it belongs to, which the
 * constructor requires.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using PacketParser.Entities;

namespace EntityCache.Business.Global.Tasks
{
  /// <summary>
  /// Класс TaskFileRelationBusiness.
  /// Описывает связь между задачей и файлом.
  /// </summary>
  public class TaskFileRelationBusiness : Serializable<TaskFileRelationBusiness>, ITaskFileRelation, IHasContext
  {
    public Guid TaskGuid { get; set; }
    public Guid FileGuid { get; set; }
    public string ContextGuid { get; set; }
    /// <summary>
    /// Only the context is set here, so TaskGuid and FileGuid stay Guid.Empty until assigned.
    /// </summary>
    public TaskFileRelationBusiness(string contextGuid)
    {
      this.ContextGuid = contextGuid;
    }
  }
}
