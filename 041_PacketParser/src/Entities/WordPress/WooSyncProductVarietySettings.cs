/*
 * Switches for product variety sync: SyncAll with Add, Update and Delete, then one flag for each
 * changeable field, from name and dimensions through SKU and publish status. Every flag starts
 * true through both its initializer and [DefaultValue(true)]. A new object therefore enables
 * everything, as does a deserialized one for any flag its input leaves out.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities.WordPress
{
    public class WooSyncProductVarietySettings
    {
        [DefaultValue(true)]
        public bool SyncAll { get; set; } = true;

        [DefaultValue(true)]
        public bool Add { get; set; } = true;

        [DefaultValue(true)]
        public bool Update { get; set; } = true;

        [DefaultValue(true)]
        public bool Delete { get; set; } = true;

        /// <summary>
        /// The Change flags from here down are set one by one, so turning one off leaves the others
        /// on.
        /// </summary>
        [DefaultValue(true)]
        public bool ChangeName { get; set; } = true;

        [DefaultValue(true)]
        public bool Dimensions { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeAmount { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangePrice { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeDiscount { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangePicture { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeFullContent { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeQuickText { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeTechInfo { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeWeight { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangeSku { get; set; } = true;

        [DefaultValue(true)]
        public bool ChangePublishStatus { get; set; } = true;

    }
}
