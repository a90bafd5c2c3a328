/*
 * Maps Acc_UserAcc user rows as EF entities that also inherit Serializable<IUserAcc>, pairing
 * stored string columns with unmapped runtime values such as UserAccess, DefaultCusGroup and
 * UserTime. FromString<T> parses JSON text into any type inside a JaegerMonitor scope and logs
 * failures before passing them on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_UserAcc")]
    public class UserAcc : Serializable<IUserAcc>, IUserAcc, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        [Required]
        public string Description { get; set; }

        [Required] 
        public string Name { get; set; }

        public bool Status { get; set; }

        public string SerializedData { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public short Id { get; set; }

        /// <summary>
        /// The new modifier hides the base IsDisposed with a read-only pass-through, and NotMapped
        /// keeps EF from treating it as a column.
        /// </summary>
        [NotMapped]
        public new bool IsDisposed => base.IsDisposed;

        [NotMapped]
        public Guid? DefaultCusGroup { get; set; }

        [NotMapped]
        public AccessLevel UserAccess { get; set; }

        /// <summary>
        /// The three access strings start empty, so a newly built instance never holds null in them
        /// until something assigns null.
        /// </summary>
        public string UserAccessStr { get; set; } = "";
        public string AttendanceAccess { get; set; } = "";
        [NotMapped]
        public List<Tuple<DateTime, DateTime>> UserTime { get; set; }


        public ICollection<Cashier> Cashiers { get; set; }

        public string DepartmentAccess { get; set; } = "";

        public T FromString<T>(string data)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return Json.FromJson<T>(data);
                }
                catch (Exception ex)
                {
                    // The failure is logged, then rethrown with a bare throw so the caller gets
                    // the original exception and stack trace; the monitor is disposed as the
                    // exception leaves the using block.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                
            }
        }
    }
}
