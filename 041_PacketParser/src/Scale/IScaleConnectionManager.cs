/*
 * Declares a dictionary-style registry that maps each MicroScaleInfo to its IScaleConnection
 * through an indexer, Add, Remove, TryGetValue and enumeration, plus a StatusChanged event and
 * GetProvider for a scale's command provider.
 */
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using System;
using System.Collections.Generic;

namespace PacketParser.Scale
{
    public interface IScaleConnectionManager
    {
        IScaleConnection this[MicroScaleInfo key] { get; set; }

        int Count { get; }

        bool IsReadOnly { get; }

        ICollection<MicroScaleInfo> Keys { get; }

        ICollection<IScaleConnection> Values { get; }
        public event EventHandler<ScaleConnectionEventArgs> StatusChanged;

        void Add(KeyValuePair<MicroScaleInfo, IScaleConnection> item);

        void Add(MicroScaleInfo key, IScaleConnection value);

        void Clear();

        bool Contains(KeyValuePair<MicroScaleInfo, IScaleConnection> item);

        bool ContainsKey(MicroScaleInfo key);

        void CopyTo(KeyValuePair<MicroScaleInfo, IScaleConnection>[] array, int index);

        /// <summary>
        /// Dispose is declared directly rather than inherited from IDisposable, so code holding
        /// this interface calls it explicitly instead of through a using statement.
        /// </summary>
        void Dispose();

        IEnumerator<KeyValuePair<MicroScaleInfo, IScaleConnection>> GetEnumerator();

        IScaleCommandProvider GetProvider(MicroScaleInfo key);

        bool Remove(KeyValuePair<MicroScaleInfo, IScaleConnection> item);

        bool Remove(MicroScaleInfo key);

        bool TryGetValue(MicroScaleInfo key, out IScaleConnection value);
    }

}
