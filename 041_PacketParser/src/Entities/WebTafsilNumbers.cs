/*
 * Turns a raw phone number into a prefix and a local number, and flags whether it is a mobile
 * number. The raw digits are kept in _originalNumber; Prefix, Mobile and CalcedNumber are all
 * derived by ProcessCallerIdNumber and are left out of serialization. MapAsync copies one instance
 * into another, and MapListAsync applies it to a whole list through MapperUtilities.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    public class WebTafsilNumbers : ITafsilNumbers, IItemAsyncMapper<WebTafsilNumbers, WebTafsilNumbers>
    {
        public short Ordinal { get; set; }
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// Holds the number as a string so that leading zeros from the string constructor survive.
        /// OriginalNumber parses it back to a long when read.
        /// </summary>
        private string _originalNumber;

        public long OriginalNumber
        {
            get
            {
                return Utilities.ParseToLong(_originalNumber, 0);
            }
            // The setter re-parses the number, so writing OriginalNumber always recomputes Prefix,
            // Mobile and CalcedNumber. A long has no leading zeros, so a value set this way never
            // starts with "0".
            set
            {
                _originalNumber = value.ToString();
                ProcessCallerIdNumber(_originalNumber);
            }
        }

        [XmlIgnore]
        [JsonIgnore]
        public Int16 Prefix { get; private set; }

        [XmlIgnore]
        [JsonIgnore]
        public Boolean Mobile { get; private set; }

        [XmlIgnore]
        [JsonIgnore]
        public long CalcedNumber { get; private set; }

        [XmlIgnore]
        [JsonIgnore]
        public bool IsValid
        {
            get
            {
                if (String.IsNullOrEmpty(_originalNumber)) return false;
                if (Mobile || ((OriginalNumber >= 1000000000 && OriginalNumber <= 9999999999) || (!_originalNumber.StartsWith("0") && (OriginalNumber > 10000000) && (OriginalNumber <= 99999999))))
                    return true;
                return false;
            }
        }

        public string Title { get; set; }

        public WebTafsilNumbers()
        {

        }

        public WebTafsilNumbers(string number)
        {
            ProcessCallerIdNumber(number);
        }

        public WebTafsilNumbers(long number)
        {
            OriginalNumber = number;
        }

        /// <summary>
        /// Example: "0098 912 345 6789" has its non-digits and leading zeros removed, giving
        /// "989123456789". That is 12 digits starting with 98, so the 98 is dropped, leaving
        /// "9123456789" (10 digits starting with 9): Mobile is true and Prefix is 0. Example:
        /// "02112345678" becomes "2112345678", which goes to the last branch: CalcedNumber is
        /// 12345678 and Prefix is 21.
        /// </summary>
        private void ProcessCallerIdNumber(string calleIdNumber)
        {
            try
            {
                calleIdNumber = Text.RemoveNoNumbers(calleIdNumber);
                _originalNumber = calleIdNumber;

                while (calleIdNumber.StartsWith("0"))
                {
                    calleIdNumber = calleIdNumber.Substring(1, calleIdNumber.Length - 1);
                }
                if (calleIdNumber.Length == 12 && calleIdNumber.StartsWith("98"))
                {
                    calleIdNumber = calleIdNumber.Substring(2, calleIdNumber.Length - 2);
                }
                if (calleIdNumber.Length <= 7) // در مورد همراه اول و پیش شماره500 کاربرد دارد در سایر موارد منجر به پیش شماره صفر میشود
                {
                    Prefix = 0;
                    CalcedNumber = Utilities.ParseToLong(calleIdNumber, 0);
                    Mobile = false;
                }
                else if (calleIdNumber.Length == 10 && (calleIdNumber.Substring(0, 1)) == "9")
                {
                    CalcedNumber = Utilities.ParseToLong(calleIdNumber, 0);
                    Prefix = 0;
                    Mobile = true;
                }
                else
                {
                    // The last 8 digits become the local number, and whatever digits come before
                    // them are parsed as the short prefix.
                    CalcedNumber = Utilities.ParseToLong(calleIdNumber.Substring(calleIdNumber.Length - 8, 8), 0);
                    Prefix = Utilities.ParseToShort(calleIdNumber.Substring(0, calleIdNumber.Length - 8), 0);
                    Mobile = false;
                }
            }
            catch (Exception exc)
            {
                // A parsing failure is logged together with the input. The object keeps whatever
                // fields had already been set before the error.
                WebErrorLog.ErrorLogInstance.StartLog(exc, "data:" + calleIdNumber);
            }
        }

        public async Task<WebTafsilNumbers> MapAsync(string contextGuid, WebTafsilNumbers source, WebTafsilNumbers destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return destination = null;
                }
                if (destination == null)
                {
                    destination = new WebTafsilNumbers();
                }

                // Setting OriginalNumber re-parses the source value. The explicit copies that
                // follow then overwrite the derived fields, so the destination ends up with the
                // source's Prefix, Mobile and CalcedNumber. Ordinal is not copied.
                destination._originalNumber = source._originalNumber;
                destination.TafsilGuid = source.TafsilGuid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Prefix = source.Prefix;
                destination.Mobile = source.Mobile;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Title = source.Title;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
            return destination;
        }

        /// <summary>
        /// Maps each item in source by passing this instance as the per-item mapper to
        /// MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<WebTafsilNumbers>> MapListAsync(string contextGuid, IEnumerable<WebTafsilNumbers> source, List<WebTafsilNumbers> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
