/*
 * Groups the cheque permission switches: eleven bool auto-properties, each initialized to true and
 * tagged with [DefaultValue(true)] and a Persian display label, followed by a per-status rule list
 * and a default-status object. A freshly constructed instance therefore allows every cheque
 * operation, and restricting a user means setting switches to false after construction or loading.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class CheckAccess
    {

        #region Checks

        /// <summary>
        /// DefaultValueAttribute only describes the default to designers and serializers that read
        /// it; the = true initializer is what actually sets the value, so the two must be changed
        /// together.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("عملیات چک های دریافتنی (وارده)")]
        public bool Check_Daryaftani { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("عملیات چک های پرداختنی (صادره)")]
        public bool Check_Pardakhtani { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش بدهی و طلب چک ها")]
        public bool Check_BedehiTalab { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چک پرینت")]
        public bool Check_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("طراح چک پرینت")]
        public bool Check_PrintDesign { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ لیست چکها")]
        public bool Check_SeeList { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("عملیات اسناد دریافتنی ابتدای دوره")]
        public bool Check_VaredeA2reInsert { get; set; } = true;


        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("عملیات اسناد پرداختنی ابتدای دوره")]
        public bool Check_SadereA2reInsert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("نمودار ماهیانه چکها")]
        public bool Check_NemodareMahiane { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("یاد آوری چک ها")]
        public bool Check_Yadavari { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("طراحی فرم واگذاری چک")]
        public bool Check_Vagozari_Form { get; set; } = true;
        /// <summary>
        /// Starts as an empty list rather than null, so it can be enumerated or appended to at
        /// once; unlike the switches it has no DefaultValue or PersianName attribute.
        /// </summary>
        public System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.ChequeSanadSanadStatusAccess> SanadStatusAccess { get; set; } = new System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.ChequeSanadSanadStatusAccess>();
        /// <summary>
        /// Constructed eagerly like the list, so its members can be read without a null check
        /// unless something later assigns null.
        /// </summary>
        public PacketParser.Access.SanadStatusAccess.DefautAccess.SanadChequeDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new PacketParser.Access.SanadStatusAccess.DefautAccess.SanadChequeDefaultSanadStatusAccess();
        #endregion
    }
}
