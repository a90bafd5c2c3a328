    /*
     * Maps one row of the Acc_Ticket table. A ticket has a source and a destination, each typed by
     * TicketTargetEnum, plus a title, a description, a status, a link to a TicketPart and a
     * collection of TicketDet children. Its DateM and Modified setters clamp very old values, so
     * stored dates are never earlier than 20 years before the time of assignment. FromString turns
     * JSON text, such as SerializedData, into any requested type, and logs any parse failure
     * before rethrowing it.
     */
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using Serilog;

    namespace JallaLio.Entities.Tickets;

    [Table("Acc_Ticket")]
    public class Ticket : Serializable<ITicket>, ITicket
    {
        #region ***** Private Props *****

        /// <summary>
        /// Both backing fields start at the construction time, so a ticket that never has DateM or
        /// Modified assigned reports the moment it was created, not DateTime.MinValue.
        /// </summary>
        [NotMapped] private DateTime _DateM=DateTime.Now;

        [NotMapped] private DateTime _modified=DateTime.Now;

        #endregion

        #region ***** IHasGuid Interface *****

        [Key]
        public Guid Guid { get; set; }

        #endregion

        #region ***** ITicket Interface *****

        public TicketTargetEnum SourceType { get; set; }

        [Required]
        public string Source { get; set; }

        [Required]
        public string Title { get; set; }

        public DateTime DateM
        {
            get => _DateM;
            set
            {
                // Any value older than 20 years before now is raised to exactly now minus 20
                // years, rather than replaced by now. For example, a value 25 years old is stored
                // as one exactly 20 years old, while a value 5 years old or a future date is kept
                // unchanged.
                var date = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _DateM = date;
            }
        }

        [Required]
        public string Desc { get; set; }

        public Guid PartGuid { get; set; }

        public TicketTargetEnum DestinationType { get; set; }

        [Required]
        public string Destination { get; set; }

        public TicketStatusEnum TicketStatus { get; set; }

        public string? SerializedData { get; set; }

        /// <summary>
        /// Deserializes through the FromJson extension inside a JaegerMonitor scope that is
        /// disposed when the method exits. On any exception it logs the error through Serilog and
        /// rethrows it with throw, which keeps the original stack trace, so callers still receive
        /// the failure.
        /// </summary>
        public T FromString<T>(string data)
        {
            using var jm = new JaegerMonitor();
            try
            {
                return data.FromJson<T>();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            
        }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string? DeliveryMessage { get; set; }
        public string? DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string SecondSide { get; set; }
        public string DescSecondSide { get; set; }

        #endregion

        #region ***** IHasModified Interface *****

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Uses the same rule as DateM: anything before now minus 20 years is stored as
                // exactly that bound.
                var date = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = date;
            }
        }

        #endregion

        #region ***** IHasStatus Interface *****

        public bool Status { get; set; } = true;

        #endregion

        #region ***** ITicket Interface *****

        [Required]
        public string LastConversation { get; set; }

        #endregion

        #region **** Parent Navigations ****

        public TicketPart Part { get; set; }

        #endregion

        #region ***** Childs *****

        public ICollection<TicketDet> TicketDets { get; set; }

        #endregion

        #region *****  IMetaDataInterface  *****

        public string? MetaData { get; set; }

        #endregion
    }
