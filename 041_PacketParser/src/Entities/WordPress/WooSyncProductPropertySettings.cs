/*
 * Four switches for product property sync: SyncAll, Add, Update and Delete. Each starts true
 * through both its initializer and [DefaultValue(true)].
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities.WordPress
{
    public class WooSyncProductPropertySettings
    {
        [DefaultValue(true)]
        public bool SyncAll { get; set; } = true;

        [DefaultValue(true)]
        public bool Add { get; set; } = true;

        [DefaultValue(true)]
        public bool Update { get; set; } = true;

        [DefaultValue(true)]
        public bool Delete { get; set; } = true;
    }
}
