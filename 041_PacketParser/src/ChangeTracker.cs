/*
 * Compares two objects by reflection and returns a PropertyDelta for each difference, keyed by a
 * dotted and indexed path such as "Items[2].Name". TrackChanges handles mismatched or simple
 * values directly and otherwise walks public properties. Collection properties go to
 * HandleCollections, which pairs elements by index and calls back into TrackChanges. Other
 * property values are compared with Equals only, not walked further.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class ChangeTracker
{
    public static List<PropertyDelta> TrackChanges(object oldObj, object newObj, string path = "")
    {
        var deltas = new List<PropertyDelta>();

        // A null on either side, or differing runtime types, yields a single delta for the whole
        // path.
        if (oldObj == null || newObj == null || oldObj.GetType() != newObj.GetType())
        {
            deltas.Add(new PropertyDelta
            {
                Path = path,
                OldValue = oldObj,
                NewValue = newObj
            });
            return deltas;
        }

        var type = oldObj.GetType();

        // Strings, primitives and simple value types (decimals, enums, dates, Guids) are compared by
        // value; anything else is walked property by property.
        if (oldObj is string || type.IsPrimitive || type.IsEnum || oldObj is decimal || oldObj is DateTime
            || oldObj is DateTimeOffset || oldObj is TimeSpan || oldObj is Guid)
        {
            if (!Equals(oldObj, newObj))
            {
                deltas.Add(new PropertyDelta
                {
                    Path = path,
                    OldValue = oldObj,
                    NewValue = newObj
                });
            }
            return deltas;
        }

        foreach (var prop in type.GetProperties())
        {
            // Indexers are skipped because GetValue without index arguments would throw.
            if (prop.GetIndexParameters().Length > 0)
            {
                continue;
            }

            var propPath = string.IsNullOrEmpty(path) ? prop.Name : $"{path}.{prop.Name}";

            object oldVal = prop.GetValue(oldObj);
            object newVal = prop.GetValue(newObj);

            // Strings are excluded because they are IEnumerable of char. If only one side is
            // enumerable, the values fall through to Equals.
            if (!(oldVal is string) && oldVal is IEnumerable oldCol && newVal is IEnumerable newCol)
            {
                HandleCollections(oldCol, newCol, propPath, deltas);
                continue;
            }

            if (!Equals(oldVal, newVal))
            {
                deltas.Add(new PropertyDelta
                {
                    Path = propPath,
                    OldValue = oldVal,
                    NewValue = newVal
                });
            }
        }

        return deltas;
    }

    private static void HandleCollections(IEnumerable oldCol, IEnumerable newCol, string path, List<PropertyDelta> deltas)
    {
        var oldList = oldCol.Cast<object>().ToList();
        var newList = newCol.Cast<object>().ToList();

        // With 3 old and 5 new elements, indices 3 and 4 compare null to the new element, so each
        // gives a delta whose OldValue is null.
        for (int i = 0; i < Math.Max(oldList.Count, newList.Count); i++)
        {
            var elementPath = $"{path}[{i}]";
            var oldElem = i < oldList.Count ? oldList[i] : null;
            var newElem = i < newList.Count ? newList[i] : null;

            deltas.AddRange(TrackChanges(oldElem, newElem, elementPath));
        }
    }
}
