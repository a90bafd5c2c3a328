/*
 * Holds the running managers keyed by MicroScaleInfo in a ConcurrentDictionary and exposes them as
 * an IDictionary whose members all forward to it. The Force methods reach each entry's Manager to
 * wake its receipt-reading or memory-writing loop before its timer runs out.
 */
using PacketParser.Scale;
using ScaleService.Controllers;
using System.Collections;
using System.Collections.Concurrent;

namespace ScaleService.Services;

public class CalmeniaManagerStore 
    : IDictionary<MicroScaleInfo, MessageAggregator.CancellableManager>
{
    private ConcurrentDictionary<MicroScaleInfo, MessageAggregator.CancellableManager> managers = new();

    public MessageAggregator.CancellableManager this[MicroScaleInfo key]
    {
        get => managers[key];
        // The setter adds or overwrites, unlike Add.
        set => managers[key] = value;
    }

    public ICollection<MicroScaleInfo> Keys => managers.Keys;

    public ICollection<MessageAggregator.CancellableManager> Values => managers.Values;

    public int Count => managers.Count;

    public bool IsReadOnly => false;

    /// <summary>
    /// TryAdd keeps an existing entry for the key and drops the new value without throwing, where
    /// IDictionary.Add normally throws.
    /// </summary>
    public void Add(MicroScaleInfo key, MessageAggregator.CancellableManager value)
    {
        managers.TryAdd(key, value);
    }

    public void Add(KeyValuePair<MicroScaleInfo, MessageAggregator.CancellableManager> item)
    {
        managers.TryAdd(item.Key, item.Value);
    }

    public void Clear()
    {
        managers.Clear();
    }

    public bool Contains(KeyValuePair<MicroScaleInfo, MessageAggregator.CancellableManager> item)
    {
        return managers.Contains(item);
    }

    public bool ContainsKey(MicroScaleInfo key)
    {
        return managers.ContainsKey(key);
    }

    public void CopyTo(KeyValuePair<MicroScaleInfo, MessageAggregator.CancellableManager>[] array, int arrayIndex)
    {
        ((ICollection<KeyValuePair<MicroScaleInfo, MessageAggregator.CancellableManager>>)managers).CopyTo(array, arrayIndex);
    }

    public IEnumerator<KeyValuePair<MicroScaleInfo, MessageAggregator.CancellableManager>> GetEnumerator()
    {
        return managers.GetEnumerator();
    }

    public bool Remove(MicroScaleInfo key)
    {
        return managers.TryRemove(key, out var _);
    }

    public bool Remove(KeyValuePair<MicroScaleInfo, MessageAggregator.CancellableManager> item)
    {
        // Removes by key alone, whatever value the pair carries.
        return managers.TryRemove(item.Key, out var _);
    }

    public bool TryGetValue(MicroScaleInfo key, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out MessageAggregator.CancellableManager value)
    {
        return managers.TryGetValue(key, out value!);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return managers.GetEnumerator();
    }

    public void ForceAll2ReadSale()
    {
        // Keys is a snapshot, so an entry removed after it is taken makes the indexer throw
        // KeyNotFoundException and stops the loop.
        foreach (var item in this.managers.Keys)
        {
            this.managers[item].Manager.Force2ReadReceipt();
        }
    }

    public void Force2ReadSale(MicroScaleInfo item)
    {
        // An unknown scale throws KeyNotFoundException, as it does in Force2WriteMem.
        this.managers[item].Manager.Force2ReadReceipt();
    }

    public void ForceAll2WriteMem()
    {
        foreach (var item in this.managers.Keys)
        {
            this.managers[item].Manager.Force2WriteMemories();
        }
    }

    public void Force2WriteMem(MicroScaleInfo item)
    {
        this.managers[item].Manager.Force2WriteMemories();
    }
}
