/*
 * A contact record stored in SQLite under a Guid primary key, built on the Serializable base and
 * implementing IDeliverableEntity. Most members are plain personal, address and message fields. A
 * new instance starts with a fresh Guid, DateM set to the current local time, Status true and
 * DeliveryDate null. DateSh is always computed from DateM and never stored on its own.
 * ServerStatus and the Delivery* members hold the delivery state that IDeliverableEntity exposes.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities
{
    /// <summary>
    /// The base class is closed over the concrete ContactUs type rather than over the IContactUs
    /// interface. Customer, by contrast, passes its interface.
    /// </summary>
    public class ContactUs : Serializable<ContactUs>, IContactUs, IDeliverableEntity
    {
        #region PublicProperties
        #region Id
        /// <summary>
        /// Id has no PrimaryKey attribute, because the table key is Guid. Id is an ordinary column,
        /// and nothing in this class assigns or increments it.
        /// </summary>
        public int Id { get; set; }
        #endregion
        //***************************************
        #region Modified
        public DateTime Modified { get; set; }
        #endregion
        //***************************************
        #region Address
        public string Address { get; set; }
        #endregion
        //***************************************
        #region CodeMeli
        public string CodeMeli { get; set; }
        #endregion
        //***************************************
        #region DateBirth
        public DateTime? DateBirth { get; set; }
        #endregion
        //***************************************
        #region DateM
        public DateTime DateM { get; set; } = DateTime.Now;
        #endregion
        //***************************************
        #region DateSh
        public string DateSh
        {
            // Recomputed on every read from the string that Calendar.MiladiToShamsi returns for
            // DateM. To change what DateSh shows, change DateM.
            get => Calendar.MiladiToShamsi(DateM);
            // Any value assigned here, from code or during deserialization, is accepted and
            // discarded. A stored DateSh text can therefore never override DateM.
            set
            {
                //عمدا از تابع فوق صرفنظر شده است؛ قابل ویرایش نیست
            }
        }
        #endregion
        //***************************************
        #region Description
        public string Description { get; set; }
        #endregion
        //***************************************
        #region Email
        public string Email { get; set; }
        #endregion
        //***************************************
        #region Family
        public string Family { get; set; }
        #endregion
        //***************************************
        #region Fax
        public string Fax { get; set; }
        #endregion
        //***************************************
        #region Guid
        [PrimaryKey]
        public Guid Guid { get; set; } = Guid.NewGuid();
        #endregion
        //***************************************
        #region Jensiat
        public bool Jensiat { get; set; }
        #endregion
        //***************************************
        #region Message
        public string Message { get; set; }
        #endregion
        //***************************************
        #region Mob
        public string Mob { get; set; }
        #endregion
        //***************************************
        #region Mob2
        public string Mob2 { get; set; }
        #endregion
        //***************************************
        #region NahveAshnaee
        public string NahveAshnaee { get; set; }
        #endregion
        //***************************************
        #region Name
        public string Name { get; set; }
        #endregion
        //***************************************
        #region Ostan
        public string Ostan { get; set; }
        #endregion
        //***************************************
        #region SabegheKari
        public string SabegheKari { get; set; }
        #endregion
        //***************************************
        #region Senf
        public string Senf { get; set; }
        #endregion
        //***************************************
        #region Shahrestan
        public string Shahrestan { get; set; }
        #endregion
        //***************************************
        #region Shoghl
        public string Shoghl { get; set; }
        #endregion
        //***************************************
        #region Status
        public bool Status { get; set; } = true;
        #endregion
        //***************************************
        #region Subject
        public string Subject { get; set; }
        #endregion
        //***************************************
        #region Tahsilat
        public string Tahsilat { get; set; }
        #endregion
        //***************************************
        #region Tel
        public string Tel { get; set; }
        #endregion
        //***************************************
        #region Tel2
        public string Tel2 { get; set; }
        #endregion
        //***************************************
        #region Type
        [Indexed]
        public TypeContact Type { get; set; }
        #endregion
        //***************************************
        #region WebSite
        public string WebSite { get; set; }
        #endregion
        //***************************************
        #region Zip
        public string Zip { get; set; }
        #endregion

        #region Ip
        /// <summary>
        /// No format check is made here, so any string, including null or empty, is kept exactly as
        /// assigned.
        /// </summary>
        public string Ip { get; set; }
        #endregion

        #region ReferenceId
        /// <summary>
        /// The property is named ReferencedId even though its region label says ReferenceId. Code
        /// and column mappings must use ReferencedId.
        /// </summary>
        public int ReferencedId { get; set; }

        #endregion



        #region SerializedData
        /// <summary>
        /// Nothing in this class fills this property from the other members. It holds whatever text
        /// is assigned to it.
        /// </summary>
        public string SerializedData { get; set; }
        #endregion
        //***************************************
        #region ServerStatus
        //در صورت ارسال موفقیت آمیز پیام مقدارش مساوی 1 میشه در غیر این صورت 0
        //این فیلد فقط در سمت سرور مقدار دهی می شه
        public ServerStatusForClient ServerStatus { get; set; }
        #endregion .
        #region DeliveryDate
        /// <summary>
        /// Starts as null and stays null until some caller records a delivery date.
        /// </summary>
        public DateTime? DeliveryDate { get; set; } = null;
        #endregion .
        #region DeliveryId
        /// <summary>
        /// An int that reads 0 until a delivery id is assigned.
        /// </summary>
        public int DeliveryId { get; set; }
        #endregion .
        #region DeliveryMessage
        /// <summary>
        /// DeliveryMessage and DeliveryShortMessage both start as null. Nothing in this class
        /// derives either one from the other.
        /// </summary>
        public string DeliveryMessage { get; set; }
        #endregion .
        #region DeliveryShortMessage
        public string DeliveryShortMessage { get; set; }
        #endregion .

        /// <summary>
        /// Spelled HostRefrenced. Code and stored data that refer to this member by name must use
        /// this exact spelling.
        /// </summary>
        public string HostRefrenced { get; set; }
        #endregion
    }
}
