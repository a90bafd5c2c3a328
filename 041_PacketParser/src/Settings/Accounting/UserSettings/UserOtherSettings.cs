/*
 * Per-user miscellaneous options. It holds display flags for Reception, Pardakht and Sanad
 * entries, the money kinds their filters list, general flags such as ShowCalendar and AnalogClock,
 * a BackGroungImage path string and two double factors, Bahre and VamZarib. The five report-filter
 * sections are objects that the initializers create. A fresh instance therefore holds none of them
 * as null unless a caller or deserializer assigns null.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserOtherSettings
    {
        /// <summary>
        /// Bahre is a double that defaults to 3. The attribute and the initializer hold the same
        /// number, and nothing here bounds it.
        /// </summary>
        [DefaultValue(3)]
        public double Bahre { set; get; } = 3;
        public bool PardakhtDisplayDescription { set; get; }
        public bool PardakhtDisplayHesab { set; get; }
        [DefaultValue(true)]
        public bool PardakhtDisplayDate { set; get; } = true;
        public bool PardakhtDisplayNumber { set; get; }
        public bool PardakhtDisplayPrice { set; get; }
        public bool PardakhtDisplayUser { set; get; }
        public bool ReceptionDisplayDescription { set; get; }
        public bool ReceptionDisplayHesab { set; get; }
        [DefaultValue(true)]
        public bool ReceptionDisplayDate { set; get; } = true;
        public bool ReceptionDisplayNumber { set; get; }
        public bool ReceptionDisplayPrice { set; get; }
        public bool ReceptionDisplayUser { set; get; }
        /// <summary>
        /// ReceptionBesHTreeID and ReceptionBesHTreeGuid are independent: setting one does not
        /// update the other. Unset, the ID is 0 and the Guid is Guid.Empty.
        /// </summary>
        public int ReceptionBesHTreeID { set; get; }
        public Guid ReceptionBesHTreeGuid { set; get; }
        public bool ReceptionDisplayHesabGroup { set; get; }
        public bool ReceptionDisplaySource { set; get; }
        // The kinds of money (cash, transfer, cheques) the receipts' and payments' filter lists, all at first; and
        // whether the payments' filter shows its account-group box, as ReceptionDisplayHesabGroup for receipts.
        [DefaultValue(true)]
        public bool ReceptionDisplayNaghd { set; get; } = true;
        [DefaultValue(true)]
        public bool ReceptionDisplayHavale { set; get; } = true;
        [DefaultValue(true)]
        public bool ReceptionDisplayCheque { set; get; } = true;
        [DefaultValue(true)]
        public bool PardakhtDisplayNaghd { set; get; } = true;
        [DefaultValue(true)]
        public bool PardakhtDisplayHavale { set; get; } = true;
        [DefaultValue(true)]
        public bool PardakhtDisplayChequeM { set; get; } = true;
        [DefaultValue(true)]
        public bool PardakhtDisplayChequeSh { set; get; } = true;
        public bool PardakhtDisplayHesabGroup { set; get; }
        // Which boxes the report filters show (coupon, evaluation, journal, trial balance, reservation).
        public UserCouponSettings Coupon { set; get; } = new UserCouponSettings();
        public UserEvaluationSettings Evaluation { set; get; } = new UserEvaluationSettings();
        public UserRoznameSettings Rozname { set; get; } = new UserRoznameSettings();
        public UserTarazHesabSettings Taraz { set; get; } = new UserTarazHesabSettings();
        public UserReservationSettings Reservation { set; get; } = new UserReservationSettings();
        [DefaultValue(3)]
        /// <summary>
        /// ضریب توان فاکتورهای فروش اقساطی
        /// </summary>
        public double VamZarib { set; get; } = 3;
        /// <summary>
        /// The Sanad flags follow the Reception and Pardakht pattern: only the date starts true.
        /// </summary>
        public bool SanadDisplayDescription { set; get; }
        [DefaultValue(true)]
        public bool SanadDisplayDate { set; get; } = true;
        public bool SanadDisplayNumber { set; get; }
        public bool SanadDisplayPrice { set; get; }
        public bool SanadDisplayUser { set; get; }
        [DefaultValue(true)]
        public bool ShowCalendar { set; get; } = true;
        [DefaultValue(true)]
        public bool AnalogClock { set; get; } = true;
        [DefaultValue(true)]
        public bool ShowUser { set; get; } = true;
        [DefaultValue(true)]
        public bool MAliYearTitle { set; get; } = true;
        [DefaultValue(true)]
        public bool ShowStatuseBar { set; get; } = true;
        /// <summary>
        /// The image path starts as an empty string, not null.
        /// </summary>
        public string BackGroungImage { set; get; } = "";
        [DefaultValue(true)]
        public bool FastAccessKeys { set; get; } = true;
        /// <summary>
        /// An explicit false matches the bool default, so a new instance and the attribute agree.
        /// </summary>
        [DefaultValue(false)]
        public bool IXRIVANEnable { set; get; }
    }
}
