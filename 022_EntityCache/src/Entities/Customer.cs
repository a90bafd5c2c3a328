using System;
using System.Security.Cryptography;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog.Core;
using SQLite;

namespace EntityCache.Entities
{
    /// <summary>
    /// Customer entity; User and Password share one composite index, with User as column 1 and
    /// Password as column 2.
    /// </summary>
    public class Customer : Serializable<ICus>,ICus, IDeliverableEntity
    {
        #region PublicProperties

        #region Address1
        public string Address1 { get; set; }
        #endregion

        #region Address2
        public string Address2 { get; set; }
        #endregion

        #region CodeMeli
        public string CodeMeli { get; set; }
        #endregion

        #region Company
        public string Company { get; set; }
        #endregion

        #region Date
        /// <summary>
        /// Non-nullable, so an unset value stays DateTime.MinValue.
        /// </summary>
        public DateTime Date { get; set; }
        #endregion

        #region DefPrice
        public EnPriceType DefPrice { get; set; }
        #endregion

        #region Description
        public string Description { get; set; }
        #endregion

        #region EghtesadiNo
        public string EghtesadiNo { get; set; }
        #endregion

        #region Etebar
        /// <summary>
        /// Etebar and EtebarCheck are decimal amounts; nothing here keeps them non-negative.
        /// </summary>
        public decimal Etebar { get; set; }
        #endregion

        #region EtebarCheck
        public decimal EtebarCheck { get; set; }
        #endregion

        #region Family
        public string Family { get; set; }
        #endregion

        #region HType
        public HesabType HType { get; set; }
        #endregion

        #region IdPath
        public int IdPath { get; set; }
        #endregion

        #region IsBazaryab
        public bool IsBazaryab { get; set; }
        #endregion

        #region IsSupervisor
        public bool IsSupervisor { get; set; }
        #endregion

        //به معنی این که مشتری مبلغ شارژ حسابش از یک حد تعین شده بالاتر برود و رتبه بزرگتری پیدا کند
        #region IsEtebari
        public bool IsEtebari { get; set; }
        #endregion

        #region Job
        public string Job { get; set; }
        #endregion

        #region Location
        public string Location { get; set; }
        #endregion


        #region Guid
        /// <summary>
        /// Guid is the only key, so two customers may share the same User value.
        /// </summary>
        [PrimaryKey]
        public Guid Guid { get; set; }
        #endregion

        #region Modified
        public DateTime Modified { get; set; }
        #endregion

        #region Name
        public string Name { get; set; }
        #endregion

        #region Password
        /// <summary>
        /// Order 2 in the composite index; lookups that give only the password do not use this
        /// index.
        /// </summary>
        [Indexed("IX_Customer_Username_Password", 2)]
        public string Password { get; set; }

        /// <summary>
        /// Email sits inside the Password region but is not part of the index.
        /// </summary>
        public string Email { get; set; }
        #endregion

        #region PicFace
        public string PicFace { get; set; }
        #endregion

        #region PicSign
        public string PicSign { get; set; }
        #endregion

        #region SerializedData
        public string SerializedData { get; set; }
        #endregion

        #region SupervisorGuid
        /// <summary>
        /// Guid.Empty means no supervisor is set.
        /// </summary>
        public Guid SupervisorGuid { get; set; }
        #endregion

        #region Special
        public bool Special { get; set; }
        #endregion

        #region Status
        /// <summary>
        /// Unlike most entities here, this has no initializer, so new customers start inactive.
        /// </summary>
        public bool Status { get; set; }
        #endregion

        #region Title
        public short Title { get; set; }
        #endregion

        #region User
        /// <summary>
        /// Order 1 in the composite index, so it serves lookups by user alone or by user and
        /// password.
        /// </summary>
        [Indexed("IX_Customer_Username_Password", 1)]

        public string User { get; set; }
        #endregion

        #region Zip
        public string Zip { get; set; }

        #endregion

        #region GroupGuid
        /// <summary>
        /// <para>
        /// کلید خارجی گروه مشتریان یا نماینده ها بودن
        /// </para>
        /// </summary>
        public Guid GroupGuid { get; set; }
        #endregion

        #region VisitorGuid
        /// <summary>
        /// Guid.Empty when no visitor is assigned.
        /// </summary>
        public Guid VisitorGuid { get; set; }
        #endregion

        #region BPercent
        /// <summary>
        /// A float, unlike the decimal money fields.
        /// </summary>
        public float BPercent { get; set; }


        #endregion

        #region CustType
        public CustomerType CustType { get; set; }
        #endregion

        #region intInPlacePayment
        public bool InPlacePayment { get; set; }
        #endregion

        #region TitleGuid
        /// <summary>
        /// TafsilLevel sits inside the TitleGuid region.
        /// </summary>
        public Guid TitleGuid { get; set; }

        #region TafsilLevel
        /// <summary>
        /// TafsilLevel is a short with no range check here.
        /// </summary>
        public short TafsilLevel { get; set; }
        #endregion
        #endregion


        #region ServerStatus
        //در صورت ارسال موفقیت آمیز پیام مقدارش مساوی 1 میشه در غیر این صورت 0
        //این فیلد فقط در سمت سرور مقدار دهی می شه
        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        #endregion .
        #region DeliveryDate
        /// <summary>
        /// Null until delivered.
        /// </summary>
        public DateTime? DeliveryDate { get; set; } = null;
        #endregion .
        #region DeliveryId
        public int DeliveryId { get; set; }
        #endregion .
        #region DeliveryMessage
        public string DeliveryMessage { get; set; }
        #endregion .
        #region DeliveryShortMessage
        public string DeliveryShortMessage { get; set; }
        #endregion .

        /// <summary>
        /// The spelling HostRefrenced is the column and JSON name.
        /// </summary>
        public string HostRefrenced { get; set; }
        public string PhoneNumbers { get; set; }
        public Guid? RoleGuid { get; set; }
        public ReturnedState ChequeBargashtiValidation { get; set; }
        public ReturnedState OrderTasvieTimeValidation { get; set; }
        public DateTime? SendToServerDate { get; set; }


        #endregion

        /// <summary>
        /// <para>
        /// مجموع نام و فامیل
        /// </para>
        /// <para>
        /// Sum of name and Family
        /// </para>
        /// </summary>
        public string FullName
        {
            // Joins with a single space; if Family is null, this still returns Name followed by a
            // trailing space.
            get => Name + " " + Family;
            // The setter is empty so binders can assign to it; assigned values are ignored.
            set
            {
                //در این قسمت عمدا چیزی تعریف نشده
            }
        }


        /// <summary>
        /// <para>ایدی گروه تفصیلی است که در جدول تعاریف و هر جا که نیاز باشد مقدار دهی می شود و باعث می شود هر تفصیلی به گروهی مشمول گردد و قابل تفکیک گردد</para>
        /// <para>Tafsilgroupguid is a Key  that  in Tafsil and Any Tafsil table hold value and any tafsil add to groups tafsil</para>
        /// </summary>
        public Guid TafsilGroupGuid { get; set; }
    }
}
