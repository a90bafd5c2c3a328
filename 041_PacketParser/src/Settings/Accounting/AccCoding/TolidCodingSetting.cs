/*
 * Holds four Guid account codes, Moein and Tafsil for both the Tolid export side and the Tolid
 * Mavad side. Each code is kept in a private field that starts as Guid.Empty. Each getter swaps an
 * empty field for a default from the MoeinCoding or TafsilCoding values brought in by the static
 * using, and it stores that default. No order of calls is needed: a read before any set gives the
 * default.
 */
using static PacketParser.DefaultsCoding.ParentDefaults;
using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    public class TolidCodingSetting
    {
        private Guid tolidExportMoeinGuid = Guid.Empty;
        public Guid TolidExportMoeinGuid
        {
            get
            {
                // The default is written back into the field, so later reads skip the
                // substitution. Assigning Guid.Empty through the setter makes the next read give
                // the default again, never an empty identifier.
                if (tolidExportMoeinGuid == Guid.Empty)
                {
                    tolidExportMoeinGuid = MoeinCoding.CLSMoein42;
                }
                return tolidExportMoeinGuid;
            }
            // The setter accepts any Guid as given, with no check against the coding defaults.
            set => tolidExportMoeinGuid = value;
        }

        private Guid tolidExportTafsilGuid = Guid.Empty;
        public Guid TolidExportTafsilGuid
        {
            get
            {
                if (tolidExportTafsilGuid == Guid.Empty)
                    tolidExportTafsilGuid = TafsilCoding.CLSTafsilTolidMahsolGuid;

                return tolidExportTafsilGuid;
            }
            set => tolidExportTafsilGuid = value;
        }

        private Guid tolidMavadMoeinGuid = Guid.Empty;
        public Guid TolidMavadMoeinGuid
        {
            get
            {
                if (tolidMavadMoeinGuid == Guid.Empty)
                    tolidMavadMoeinGuid = MoeinCoding.CLSMoein40;

                return tolidMavadMoeinGuid;
            }
            set => tolidMavadMoeinGuid = value;
        }

        private Guid tolidMavadTafsilGuid = Guid.Empty;
        public Guid TolidMavadTafsilGuid
        {
            get
            {
                if (tolidMavadTafsilGuid == Guid.Empty)
                    tolidMavadTafsilGuid = TafsilCoding.CLSTafsilTolidMavadGuid;
                return tolidMavadTafsilGuid;
            }
            set => tolidMavadTafsilGuid = value;
        }
    }
}
