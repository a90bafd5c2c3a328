/*
 * Holds a terminal transaction reply as strings and turns its response code into a Persian
 * message. The constructor uses reflection so no field or writable property starts out null: nulls
 * become an empty string and numeric values are reset to zero. SetResultMessage fills
 * ProcessingMessage for a fixed set of codes and leaves it unchanged for any other code.
 */
using System;
using System.Reflection;
using PacketParser.Entities;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    public class PosResult : PosResultBase
    {
        #region Property

        /// <summary>
        /// مبلغ
        /// </summary>
        public string Amount { get; set; }

        /// <summary>
        /// شماره تایید پایانه بانک پاسارگاد
        /// </summary>
        public string ApprovalCode { get; set; }

        private string _pan;

        /// <summary>
        /// شماره کارت مبلغ
        /// </summary>
        public string CardNo
        {
            get => _pan;
            set => _pan = value;
        }

        /// <summary>
        /// شماره پذیرنده فروشگاه
        /// </summary>
        public string MerchantId { get; set; }

        public string OrderId { get; set; }

        public string ProcessingCode { get; set; }

        /// <summary>
        /// پیغام تراکنش
        /// </summary>
        public string ProcessingMessage { get; set; }

        private string _responseCode;

        /// <summary>
        /// کد دستگاه پوز
        /// </summary>
        public string ResponseCode
        {
            get => _responseCode;
            set => _responseCode = value;
        }

        /// <summary>
        /// شماره مرجع تراکنش در شبکه بانکی
        /// </summary>
        public string Rrn { get; set; }

        /// <summary>
        /// شماره فروش
        /// </summary>
        public string SaleId { get; set; }

        /// <summary>
        /// کد پایاهن فروشگاه
        /// </summary>
        public string TerminalId { get; set; }

        /// <summary>
        /// تاریخ تراکنش
        /// </summary>
        public string TransactionDate { get; set; }

        /// <summary>
        /// شماره تراکنش
        /// </summary>
        public string TransactionNo { get; set; }

        /// <summary>
        /// ساعت تراکنش
        /// </summary>
        public string TransactionTime { get; set; }

        #endregion Property

        #region Constructor

        /// <summary>
        /// Runs in two passes. The first covers fields declared on this class, including private
        /// ones such as _pan and _responseCode, and static ones. The second covers public writable
        /// instance properties, which also reaches those inherited from PosResultBase.
        /// </summary>
        public PosResult() : base()
        {
            try
            {
                foreach (var fieldInfo in this.GetType().GetFields(BindingFlags.DeclaredOnly |
                                                                   BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public |
                                                                   BindingFlags.Static))
                {
                    // A null value becomes "" and is then converted to the field's type before
                    // being written back.
                    var temp = fieldInfo.GetValue(this);
                    if (temp == null)
                        temp = "";

                    // A numeric value is replaced by "0" and converted back, so numeric members
                    // end up as zero.
                    if (Utility.IsNumericType(temp))
                        temp = "0";

                    // Convert.ChangeType turns the string back into the field's declared type; for
                    // string fields it stays as is.
                    fieldInfo.SetValue(this, Convert.ChangeType(temp, fieldInfo.FieldType));
                }

                var properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance);

                foreach (var propertyInfo in properties)
                {
                    if (propertyInfo.CanWrite)
                    {
                        var temp = propertyInfo.GetValue(this, null);
                        if (temp == null)
                            temp = "";

                        if (Utility.IsNumericType(temp))
                            temp = "0";

                        // The same null and numeric handling as for fields, applied through the
                        // property setter.
                        propertyInfo.SetValue(this, Convert.ChangeType(temp, propertyInfo.PropertyType), null);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so a failed construction reaches the caller.
                Utility.LogPcPos(e);
                throw;
            }
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Each comparison is exact and independent, so a code such as "51" yields the
        /// insufficient-balance text, while a padded value like " 51" or an unlisted code leaves
        /// ProcessingMessage as it was, which is empty after construction. A null code matches
        /// nothing and does not throw.
        /// </summary>
        public void SetResultMessage()
        {
            try
            {
                if (ResponseCode == "00")
                    ProcessingMessage = "عملیات با موفقیت انجام شد";
                if (ResponseCode == "61")
                    ProcessingMessage = "محدودیت مبلغ";
                if (ResponseCode == "03")
                    ProcessingMessage = "پذیرنده نامعتبر";
                if (ResponseCode == "12")
                    ProcessingMessage = "تراکنش نا معتبر";
                if (ResponseCode == "19")
                    ProcessingMessage = "دوباره سعی کنید";
                if (ResponseCode == "25")
                    ProcessingMessage = "سریال پایانه تعریف نشده";
                if (ResponseCode == "30")
                    ProcessingMessage = "فرمت اشتباه (با پشتیبانی سداد تماس بگیرید)";
                if (ResponseCode == "55")
                    ProcessingMessage = "رمز اشتباه";
                if (ResponseCode == "75")
                    ProcessingMessage = "رمز اشتباه بیش از حد مجاز";
                if (ResponseCode == "51")
                    ProcessingMessage = "موجودی کافی نیست";
                if (ResponseCode == "57")
                    ProcessingMessage = "کارت مقصد نامعتبر";
            }
            catch (Exception e)
            {
                // Failures go to WebErrorLog rather than to Utility.LogPcPos as in the
                // constructor.
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #endregion Methods
    }
}
