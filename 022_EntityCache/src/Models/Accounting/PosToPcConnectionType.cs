/*
 * Wraps one EnumConnectionType chosen at construction and derives from it a display name, a
 * default port, an address label, a port caption and an image. The Port, IpTitle and Image getters
 * each switch over the same nine enum values, and any other value throws NotImplementedException.
 * PortForDisplay reads Port, so it throws in the same cases. Nothing is cached: every read
 * recomputes its value from Type.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting
{
    [DataContract]
    public class PosToPcConnectionType
    {
        /// <summary>
        /// Set only by the constructor; no other code in the class changes it, so every derived
        /// property stays consistent with the value that was passed in.
        /// </summary>
        [DataMember]
        public EnumConnectionType Type { get; private set; }
        /// <summary>
        /// The display text comes from PacketParser.Utilities.GetDisplay for the enum value and is
        /// worked out again on each read.
        /// </summary>
        [DataMember]
        public string TypeForDisplay => PacketParser.Utilities.GetDisplay(Type);
        /// <summary>
        /// Default port shown for the type; None gives 0, and Parsian and PardakhtTelvebex share 1362.
        /// An enum value not listed here throws NotImplementedException, and because this is a
        /// DataMember, serializing such an instance throws too.
        /// </summary>
        [DataMember]
        public int Port
        {
            get
            {
                switch (Type)
                {
                    case EnumConnectionType.None:
                        return 0;
                    case EnumConnectionType.ParsianBitellSerial:
                        return 1362;
                    case EnumConnectionType.MelbezaTCP:
                        return 7000;
                    case EnumConnectionType.PardakhtTelvebex:
                        return 1362;
                    case EnumConnectionType.SamanKishTCP:
                        return 1197;
                    case EnumConnectionType.MabnaCart:
                        return 1;
                    case EnumConnectionType.AsanPardakht:
                        return 17000;
                    case EnumConnectionType.BehPardakhtTCPV3:
                        return 1024;
                    case EnumConnectionType.Belrotor_BlueBird:
                        return 8888;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        /// <summary>
        /// SamanKishTCP gets its own label, and the other eight listed types, None included, share
        /// a single label. Values not listed throw, as in Port.
        /// </summary>
        [DataMember]
        public string IpTitle
        {
            get
            {
                switch (Type)
                {
                    case EnumConnectionType.None:
                    case EnumConnectionType.ParsianBitellSerial:
                    case EnumConnectionType.MelbezaTCP:
                    case EnumConnectionType.PardakhtTelvebex:
                    case EnumConnectionType.MabnaCart:
                    case EnumConnectionType.AsanPardakht:
                    case EnumConnectionType.BehPardakhtTCPV3:
                    case EnumConnectionType.Belrotor_BlueBird:
                        return "آدرس شبکه:";
                    case EnumConnectionType.SamanKishTCP:
                        return "آدرس کامپیوتر سرور:";
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        /// <summary>
        /// Reads Port, so it throws for the same unlisted types. For example, Melbeza yields the
        /// label followed by 7000.
        /// </summary>
        [DataMember]
        public string PortForDisplay => $"درگاه پیش فرض: {Port}";
        /// <summary>
        /// Returns the byte array held by the matching ImageResourceManager property; SamanKishTCP,
        /// for example, maps to PosToPcSamaKishTcp. Values not listed throw.
        /// </summary>
        [DataMember]
        public byte[] Image
        {
            get
            {
                switch (Type)
                {
                    case EnumConnectionType.None:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcNone;
                    case EnumConnectionType.ParsianBitellSerial:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcParsian;
                    case EnumConnectionType.MelbezaTCP:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcMelbeza;
                    case EnumConnectionType.PardakhtTelvebex:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcPardakhtTelvebex;
                    case EnumConnectionType.SamanKishTCP:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcSamaKishTcp;
                    case EnumConnectionType.MabnaCart:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcMabnaCard;
                    case EnumConnectionType.AsanPardakht:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcAsanPardakht;
                    case EnumConnectionType.BehPardakhtTCPV3:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcBehPardakhtTcpv3;
                    case EnumConnectionType.Belrotor_BlueBird:
                        return EntityCache.Utilities.ImageResourceManager.PosToPcBelrotor_BlueBird;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        /// <summary>
        /// There is no parameterless constructor, so building an instance means picking a type. A
        /// value outside the nine handled ones is accepted here and fails only when a derived
        /// property is read.
        /// </summary>
        public PosToPcConnectionType(EnumConnectionType type)
        {
            Type = type;
        }
    }
}
