/*
 * Tracks one POS transaction for a caller: StartTransaction records the amount and reference ID,
 * and read-only properties expose them together with card and result fields kept in private state.
 * HasError judges success or failure from the text of the error message, and pos_DataRecived lets
 * subscribers receive data as an XML string.
 */
using System;
using System.Linq;

namespace Pos2PC
{
    public class SamanKishPOS
    {
        /// <summary>
        /// Handlers get the sending instance plus the received data as one XML string.
        /// </summary>
        public delegate void pos_DataRecivedEventHandler(SamanKishPOS sender, string XMLData);
        public event pos_DataRecivedEventHandler pos_DataRecived;

        int _RefrencedID;
        decimal _Price;

        POS_PC.Transaction.return_codes _ret;
        /// <summary>
        /// Has no initializer, so CardNumber returns null until it is set, while the other result
        /// strings start out empty.
        /// </summary>
        string _CardNumber;
        string _MerchantCode = "";
        string _SequenceNumber = "";
        string _ReferenceNumber = "";
        string _TerminalCode = "";
        string _ResponseCode = "";
        string _ErrorMessage = "";

        /// <summary>
        /// Overwrites the stored amount and reference ID on each call, so Price and RefrencedID
        /// reflect the latest transaction started.
        /// </summary>
        public void StartTransaction(decimal Price, int RefrencedID, string Item1, string Value1, int Printed1, string Item2, string Value2, int Printed2)
        {
            _RefrencedID = RefrencedID;
            _Price = Price;
        }

        /// <summary>
        /// مبلغ تراکنش
        /// </summary>
        public decimal Price
        {
            get
            {
                return _Price;
            }
        }

        /// <summary>
        /// شماره فاکتور
        /// </summary>
        public int RefrencedID
        {
            get
            {
                return _RefrencedID;
            }
        }

        public bool HasError
        {
            get
            {
                // Both fragments together mark a failure message that also contains the success
                // fragment, so this test must run before the next one, or such messages would read
                // as success.
                if (_ErrorMessage.Contains("موفق") && _ErrorMessage.Contains("نا"))
                {
                    return true;
                }
                if (_ErrorMessage.Contains("موفق"))
                {
                    return false;
                }
                // An empty message, which is the initial value, contains neither fragment and
                // therefore counts as an error.
                return true;
            }
        }


        /// <summary>
        /// شماره كارت
        /// </summary>
        public string CardNumber
        {
            get
            {
                return _CardNumber;
            }
        }


        /// <summary>
        /// کد پذیرنده
        /// </summary>
        public string MerchantCode
        {
            get
            {
                return _MerchantCode;
            }
        }


        /// <summary>
        /// شماره پیگیری
        /// </summary>
        public string SequenceNumber
        {
            get
            {
                return _SequenceNumber;
            }
        }


        /// <summary>
        /// شماره مرجع 
        /// </summary>
        public string ReferenceNumber
        {
            get
            {
                return _ReferenceNumber;
            }
        }

        /// <summary>
        ///  شماره پایانه
        /// </summary>
        public string TerminalCode
        {
            get
            {
                return _TerminalCode;

            }
        }
        /// <summary>
        /// کد پاسخ
        /// </summary>
        public string ResponseCode
        {
            get
            {
                return _ResponseCode;

            }
        }


        /// <summary>
        /// شرح خطا در صورت موفق نبودن تراکنش
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
        }
    }
}
