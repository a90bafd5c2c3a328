/*
 * Holds tafsil search criteria: code and name text with their search locations, linked moein and
 * group ids, a code range and a level. Status starts true and TafsilLevel starts at None.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class TafsilFilter
    {
        public HesabType? HesabType { get; set; }
        public string CodeSearchString { get; set; } = "";
        public string NameSearchString { get; set; } = "";
        public Guid? RelatedMoeinGuid { get; set; }
        public bool? Status { get; set; } = true;

        public SearchLocation? NameSearchLocation { get; set; }

        public SearchLocation? CodeSearchLocation { get; set; }

        /// <summary>
        /// TafsilGroupGuids and TafsilGroupGuid are separate members, and the sequence starts null.
        /// </summary>
        public IEnumerable<Guid> TafsilGroupGuids { get; set; }

        public Guid? TafsilGroupGuid { get; set; }

        public long? StartCode { get; set; }

        public long? EndCode { get; set; }

        public List<Guid> MoeinGuidList { get; set; }

        public EnTafsilLevel TafsilLevel { get; set; } = EnTafsilLevel.None;
    }
}
