/*
 * Wraps one value so it can pass through the async item-mapper interface. MapAsync copies Value
 * from source to destination, and MapListAsync maps each element in turn through MapAsync.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PacketParser.Mapping
{
  public class MapperItemContainer<T> : IItemAsyncMapper<MapperItemContainer<T>, MapperItemContainer<T>>
  {
    public T Value { get; set; }
    public MapperItemContainer(T value)
    {
      Value = value;
    }
    public MapperItemContainer()
    {

    }

    public async Task<MapperItemContainer<T>> MapAsync(string contextGuid, MapperItemContainer<T> source, MapperItemContainer<T> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
    {
      try
      {
        // A null source yields null and discards any destination passed in.
        if (source == null)
        {
          destination = null;
          return destination;
        }

        if (destination == null)
          destination = new MapperItemContainer<T>();
        // This is plain assignment, so for a reference T both containers then share the same
        // object.
        destination.Value = source.Value;
      }
      catch (Exception ex)
      {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
      }
      return destination;
    }
    public async Task<List<MapperItemContainer<T>>> MapListAsync(string contextGuid, IEnumerable<MapperItemContainer<T>> source, List<MapperItemContainer<T>> destination, string tranName, System.Threading.CancellationToken token = default)
    {
      try
      {

        // With no source, the given destination is returned as is, which may be null.
        if (source == null)
          return destination;

        if (destination == null)
          destination = new List<MapperItemContainer<T>>();


        foreach (var item in source)
        {
          // Items are mapped one at a time, in source order, and a null item adds a null entry.
          var ret = await MapAsync(contextGuid, item);
          destination.Add(ret);
        }


      }
      catch (Exception ex)
      {
        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
      }

      return destination;
    }
  }
}
