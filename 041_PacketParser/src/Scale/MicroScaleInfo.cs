using PacketParser.Entities;
using System;

namespace PacketParser.Scale
{
    /// <summary>
    /// The few fields needed to reach one scale: its record id, address (an IP or a serial port
    /// name), port or baud rate, number on the device, connection type and weight multiplier.
    /// A value type (settings hold it as MicroScaleInfo? and read .Value), used as a dictionary
    /// key by the connection managers, so two values describing the same scale (same Id, Ip,
    /// Port, ScaleNumber and Type) are equal.
    /// </summary>
    public struct MicroScaleInfo : IEquatable<MicroScaleInfo>
    {
        private decimal _weightZarib;

        public int Id { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        public int ScaleNumber { get; set; }

        public ConnectionType Type { get; set; }

        /// <summary>
        /// Multiplier applied to the weight the scale reports. Like the scale record, an unset or
        /// non-positive value counts as 1, which leaves the weight unchanged.
        /// </summary>
        public decimal WeightZarib
        {
            get => _weightZarib <= decimal.Zero ? decimal.One : _weightZarib;
            set => _weightZarib = value;
        }

        public bool Equals(MicroScaleInfo other)
        {
            return Id == other.Id
                   && string.Equals(Ip, other.Ip, StringComparison.OrdinalIgnoreCase)
                   && Port == other.Port
                   && ScaleNumber == other.ScaleNumber
                   && Type == other.Type;
        }

        public override bool Equals(object obj) => obj is MicroScaleInfo other && Equals(other);

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + Id;
                hash = hash * 31 + (Ip == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Ip));
                hash = hash * 31 + Port;
                hash = hash * 31 + ScaleNumber;
                hash = hash * 31 + (int)Type;
                return hash;
            }
        }

        public static bool operator ==(MicroScaleInfo left, MicroScaleInfo right) => left.Equals(right);

        public static bool operator !=(MicroScaleInfo left, MicroScaleInfo right) => !left.Equals(right);

        public override string ToString() => $"{Ip}:{Port} #{ScaleNumber} ({Type})";
    }
}
