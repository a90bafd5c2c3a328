using PacketParser.Entities.Interfaces;
using System;
using Entities.Interfaces;
using Newtonsoft.Json;

namespace PacketParser.Entities
{
    /// <summary>
    /// Class Note.
    /// </summary>
    public partial class WebNote :
        PacketParser.Entities.Interfaces.Accounting.Note.INote
    {
        public WebNoteMetaData MetaData { get; set; }
        public Document? AsType { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string GroupName { get; set; }
        public Guid? TafsilGuid { get; set; }
        public DateTime? DateUtc { get; set; }
        /// <summary>
        /// Gets or sets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public Guid Guid
        {
            get; set;
        }
        /// <summary>
        /// Gets or sets the modified.
        /// </summary>
        /// <value>The modified.</value>
        public DateTime Modified
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the date m.
        /// </summary>
        /// <value>The date m.</value>
        public DateTime DateM
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the date sar resid m.
        /// </summary>
        /// <value>The date sar resid m.</value>
        public DateTime DateSarResidM
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the pirority.
        /// </summary>
        /// <value>The pirority.</value>
        public NotePirority Pirority
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public NoteStatus Status
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the cashier GUID.
        /// </summary>
        /// <value>The cashier GUID.</value>
        public Guid? CashierGuid
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the group GUID.
        /// </summary>
        /// <value>The group GUID.</value>
        public Guid GroupGuid
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the entity GUID.
        /// </summary>
        /// <value>The entity GUID.</value>
        public Guid EntityGuid
        {
            get; set;
        }

        public EntityPart EntityType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the name of the pirority.
        /// </summary>
        /// <value>The name of the pirority.</value>
        public string PirorityName
        {
            // Stored as given and not computed from Pirority, so the two can differ if only one is
            // set.
            get; set;
        }

        /// <summary>
        /// Gets or sets the name of the status.
        /// </summary>
        /// <value>The name of the status.</value>
        public string StatusName
        {
            // Stored as given and not computed from Status, so the two can differ if only one is
            // set.
            get; set;
        }

        /// <summary>
        /// Gets or sets the state of the display.
        /// </summary>
        /// <value>The state of the display.</value>
        public NoteDisplayState DisplayState
        {
            get; set;
        }

        /// <summary>
        /// An explicit implementation avoids a clash with the NoteStatus property named Status.
        /// Through IHasStatus a note always reports true and cannot be marked otherwise. It is not
        /// serialized.
        /// </summary>
        [JsonIgnore, System.Xml.Serialization.XmlIgnore]
        bool PacketParser.Entities.Interfaces.IHasStatus.Status => true;
    }

    /// <summary>
    /// Class NoteGroup.
    /// </summary>
    public class WebNoteGroup :
        PacketParser.Entities.Interfaces.Accounting.Note.INoteGroup
    {
        /// <summary>
        /// Gets or sets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public Guid Guid
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the modified.
        /// </summary>
        /// <value>The modified.</value>
        public DateTime Modified
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the parent GUID.
        /// </summary>
        /// <value>The parent GUID.</value>
        public Guid ParentGuid
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WebNoteGroup"/> is status.
        /// </summary>
        /// <value><c>true</c> if status; otherwise, <c>false</c>.</value>
        public bool Status
        {
            // Unlike the other entities here, this Status has no initializer and starts false.
            get; set;
        }
    }
}
