using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.Global.Tasks
{
  /// <summary>
  /// Класс TaskFileRelationMapper предназначен для маппинга связей между задачами и файлами.
  /// </summary>
  public class TaskFileRelationMapper : IItemAsyncMapper<Business.Global.Tasks.TaskFileRelationBusiness, Business.Global.Tasks.TaskFileRelationBusiness>
  {
    /// <summary>Свойство предоставляет общий экземпляр класса TaskFileRelationMapper.</summary>
    public static TaskFileRelationMapper Instance { get; set; } = new TaskFileRelationMapper();

    /// <summary>Конструктор класса TaskFileRelationMapper.</summary>
    public TaskFileRelationMapper()
    {
    }

    /// <summary>Метод выполняет маппинг объекта source на объект destination.</summary>
    /// <param name="contextGuid">Идентификатор контекста.</param>
    /// <param name="source">Объект источник.</param>
    /// <param name="destination">Объект назначение.</param>
    /// <param name="tranName">Имя транзакции записи в лог.</param>
    /// <param name="token">Токен отмены.</param>
    /// <returns>Объект destination.</returns>
    public Task<Business.Global.Tasks.TaskFileRelationBusiness> MapAsync(string contextGuid, Business.Global.Tasks.TaskFileRelationBusiness source, Business.Global.Tasks.TaskFileRelationBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
    {
      // Any exception thrown while copying is logged and then rethrown unchanged, so callers still
      // observe the failure.
      try
      {
        // A null source always yields null, even when a destination was passed in; the given
        // destination is then left untouched.
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        if (destination == null)
        {
          // When no destination is given, a new record is created for this context, so the caller
          // always gets a non-null result for a non-null source.
          destination = new Business.Global.Tasks.TaskFileRelationBusiness(contextGuid);
        }

        // This overwrites the context even on a reused destination, so every copy carries the
        // caller's context rather than the source's.
        destination.ContextGuid = contextGuid;
        destination.TaskGuid = source.TaskGuid;
        destination.FileGuid = source.FileGuid;

        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
    }

    /// <summary>
    /// Maps each item of the list through this mapper; the 20 passed on is a fixed setting of the
    /// shared helper.
    /// </summary>
    public Task<List<Business.Global.Tasks.TaskFileRelationBusiness>> MapListAsync(string contextGuid,
      IEnumerable<Business.Global.Tasks.TaskFileRelationBusiness> source,
      List<Business.Global.Tasks.TaskFileRelationBusiness> destination = null, string tranName = "",
      CancellationToken token = new CancellationToken())
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
  }
}
