/*
 * Holds installment penalty and commission settings: a day count, two percentages, the Moein and
 * Tafsil ids to credit, and two document description texts. Every id and text property follows one
 * lazy rule. When the getter finds the backing field empty, it fills it from ParentDefaults or a
 * translated default text and stores the result, so the value is fixed after the first read. The
 * three numeric properties have no defaults and start at zero.
 */
using PacketParser.DefaultsCoding;
using PacketParser.Entities;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region VajhEltezamSetting
        public class VajhEltezamSetting
        {
            public int NumberOfPenaltyDays { get; set; }
            public decimal PenaltyPercent { get; set; }
            public decimal CommitionPercent { get; set; }

            private System.Guid creditMoeinGuid = System.Guid.Empty;
            /// <summary>
            /// Guid.Empty means unset. Assigning Guid.Empty resets the property, and the next read
            /// returns the default again. CreditPenaltyMoeinGuid uses the same default,
            /// ParentDefaults.MoeinCoding.clsMoeinPenalty.
            /// </summary>
            public System.Guid CreditMoeinGuid
            {
                get
                {
                    if (creditMoeinGuid == System.Guid.Empty)
                        creditMoeinGuid = ParentDefaults.MoeinCoding.clsMoeinPenalty;
                    return creditMoeinGuid;
                }
                set
                {
                    creditMoeinGuid = value;
                }
            }
            private System.Guid? creditTafsilGuid;
            public System.Guid? CreditTafsilGuid
            {
                get
                {
                    // Null and Guid.Empty are both treated as unset. Both Tafsil properties fall
                    // back to CLSTafsil440 from ParentDefaults.TafsilCoding.
                    if ((creditTafsilGuid ?? System.Guid.Empty) == System.Guid.Empty)
                        creditTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil440;
                    return creditTafsilGuid;
                }
                set
                {
                    creditTafsilGuid = value;
                }
            }
            private System.Guid creditPenaltyMoeinGuid = System.Guid.Empty;
            public System.Guid CreditPenaltyMoeinGuid
            {
                get
                {
                    if (creditPenaltyMoeinGuid == System.Guid.Empty)
                        creditPenaltyMoeinGuid = ParentDefaults.MoeinCoding.clsMoeinPenalty;
                    return creditPenaltyMoeinGuid;
                }
                set
                {
                    creditPenaltyMoeinGuid = value;
                }
            }
            private System.Guid? creditPenaltyTafsilGuid;
            public System.Guid? CreditPenaltyTafsilGuid
            {
                get
                {
                    if ((creditPenaltyTafsilGuid ?? System.Guid.Empty) == System.Guid.Empty)
                        creditPenaltyTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil440;
                    return creditPenaltyTafsilGuid;
                }
                set
                {
                    creditPenaltyTafsilGuid = value;
                }
            }

            private string _vajhEltezamSanadDescription;
            public string VajhEltezamSanadDescription
            {
                get
                {
                    // A null or empty value is replaced by the translated default, so the
                    // description cannot be cleared to an empty string. The getter leaves the
                    // bracketed placeholders in the text as they are.
                    if (string.IsNullOrEmpty(_vajhEltezamSanadDescription))
                    {
                        _vajhEltezamSanadDescription = Utilities.GetTranslate("جریمه دیرکرد قسط ([نام طرف حساب]) شماره [شماره قسط] به سررسید [تاریخ سررسید] و مبلغ [مبلغ قسط] دارای [تعداد روز تاخیر] روز تاخیر");
                    }
                    return _vajhEltezamSanadDescription;
                }
                set
                {
                    _vajhEltezamSanadDescription = value;
                }
            }

            private string _profitSanadDescription;
            public string ProfitSanadDescription
            {
                get
                {
                    if (string.IsNullOrEmpty(_profitSanadDescription))
                    {
                        // Same rule for the profit text: null or empty input falls back to a
                        // translated default on the next read.
                        _profitSanadDescription = Utilities.GetTranslate("کارمزد فروش اقساطی");
                    }
                    return _profitSanadDescription;
                }
                set
                {
                    _profitSanadDescription = value;
                }
            }
        }
        #endregion
    }
}
