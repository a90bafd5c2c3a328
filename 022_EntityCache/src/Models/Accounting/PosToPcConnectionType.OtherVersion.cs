/*
 * Describes the settings-screen details of one card-terminal connection type: its translated name,
 * default port, address-field label, port text and picture bytes. Every value is computed from
 * Type on each read, and nothing is cached. Port, IpTitle and Image each switch over the same nine
 * enum values. PortForDisplay reads Port, so it fails in the same cases Port does.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Entities;
using System;

namespace EntityCache.Models.Accounting
{
    /// <summary>
    /// Describes one card-terminal connection type for the settings screen; all values derive from
    /// Type.
    /// </summary>
    public class PosToPcConnectionType
    {
        /// <summary>
        /// The setter is private and only the constructor assigns it, so every derived property
        /// describes the same type for the object's whole life.
        /// </summary>
        public EnumConnectionType Type { get; private set; }
        public string TypeForDisplay
        {
            get
            {
                // The enum value is first turned into its display text by GetDisplay, and that
                // text is then passed through GetTranslate, so the shown name follows the current
                // language.
                return PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(Type));
            }
        }
        public int Port
        {
            get
            {
                // Parsian and PardakhtTelvebex share port 1362. An enum value missing from this
                // switch throws when the property is read, so a new type must be added here, in
                // IpTitle and in Image.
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
                    case EnumConnectionType.SamaKish:
                        return 1197;
                    case EnumConnectionType.MabnaCart:
                        // MabnaCard's default port is 1.
                        return 1;
                    case EnumConnectionType.AsanPardakht:
                        return 17000;
                    case EnumConnectionType.BehPardakht:
                        return 1024;
                    case EnumConnectionType.BlueBird:
                        return 8888;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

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
                    case EnumConnectionType.BehPardakht:
                    case EnumConnectionType.BlueBird:
                        // Only the label text is looked up in the translation table; the colon is
                        // appended afterwards, so the lookup key never carries it.
                        return PacketParser.Utilities.GetTranslate("آدرس شبکه") + ":";
                    // SamaKish is the only type with a fixed, untranslated label.
                    case EnumConnectionType.SamaKish:
                        return @"آدرس کامپیوتر سرور:";
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public string PortForDisplay
        {
            // Builds the translated default-port label, a colon, a space and the number. For
            // MelbezaTCP, Port is 7000, so the result is the translated label followed by ":
            // 7000". An unknown Type makes this throw too, because it reads Port.
            get
            {
                // With Type None this shows port 0.
                return PacketParser.Utilities.GetTranslate("درگاه پیش فرض") + ":" + String.Format(" {0}", Port);
            }
        }

        /// <summary>
        /// Returns the picture bytes that ImageResourceManager holds for the type, chosen by a
        /// switch that matches the one in Port and IpTitle case for case.
        /// </summary>
        public Byte[] Image
        {
            get
            {
                switch (Type)
                {
                    case EnumConnectionType.None:
                        return ImageResourceManager.PosToPcNone;
                    case EnumConnectionType.ParsianBitellSerial:
                        return ImageResourceManager.PosToPcParsian;
                    case EnumConnectionType.MelbezaTCP:
                        return ImageResourceManager.PosToPcMelbeza;
                    case EnumConnectionType.PardakhtTelvebex:
                        return ImageResourceManager.PosToPcPardakhtTelvebex;
                    case EnumConnectionType.SamaKish:
                        return ImageResourceManager.PosToPcSamaKishTcp;
                    case EnumConnectionType.MabnaCart:
                        return ImageResourceManager.PosToPcMabnaCard;
                    case EnumConnectionType.AsanPardakht:
                        return ImageResourceManager.PosToPcAsanPardakht;
                    case EnumConnectionType.BehPardakht:
                        return ImageResourceManager.PosToPcBehPardakhtTcpv3;
                    case EnumConnectionType.BlueBird:
                        return ImageResourceManager.PosToPcBelrotor_BlueBird;
                    default:
                        throw new NotImplementedException();
                }
            }
        }



        /// <summary>
        /// The value is not checked here. A type outside the nine handled values is accepted and
        /// only fails later, when Port, IpTitle, PortForDisplay or Image is read.
        /// </summary>
        public PosToPcConnectionType(EnumConnectionType type)
        {
            Type = type;
        }
    }
}
