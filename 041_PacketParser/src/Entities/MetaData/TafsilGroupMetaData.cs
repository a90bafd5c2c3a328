/*
 * Stores a group's level as flags and offers one read-only check per level. The checks are marked
 * JsonIgnore, so JSON output carries only Level.
 */
using Newtonsoft.Json;

namespace PacketParser.Entities.MetaData
{
    public class TafsilGroupMetaData
    {
        public EnTafsilLevel Level { get; set; }

        [JsonIgnore]
        public bool HasLevel1
        {
            get
            {
                // True only when every bit of Level1 is present in Level, whatever other bits are
                // also set. The other three checks work the same way.
                return ((this.Level & EnTafsilLevel.Level1) == EnTafsilLevel.Level1);
            }
        }

        [JsonIgnore]
        public bool HasLevel2
        {
            get
            {
                return ((this.Level & EnTafsilLevel.Level2) == EnTafsilLevel.Level2);
            }
        }

        [JsonIgnore]
        public bool HasLevel3
        {
            get
            {
                return ((this.Level & EnTafsilLevel.Level3) == EnTafsilLevel.Level3);
            }
        }

        [JsonIgnore]
        public bool HasLevel4
        {
            get
            {
                return ((this.Level & EnTafsilLevel.Level4) == EnTafsilLevel.Level4);
            }
        }
    }
}
