using System;
using System.Globalization;
using System.Text;

namespace PacketParser
{
    /// <summary>
    /// Builds the total (invoice) barcode of an order from the format set in the barcode settings
    /// (TotalBarcodes). Each letter of the format is one digit position; a run of the same letter
    /// holds one value, right-aligned and zero-padded, and keeps only its last digits when the
    /// value is longer:
    /// H control characters (ControlChar, in order), G amount (Sum divided by ZaribRial),
    /// B invoice number (Id2), A and J order id (Id), C cashier code, T Shamsi date (yyyyMMdd, so
    /// six positions give yyMMdd), D device number. Any other character is copied as written.
    /// </summary>
    public class BarcodeCreator
    {
        private readonly string _format;
        private readonly string _control;
        private readonly double _zaribRial;
        private readonly long _id;
        private readonly long _id2;
        private readonly decimal _sum;
        private readonly DateTime _date;
        private readonly string _cashierCode;
        private readonly int _deviceNo;

        public BarcodeCreator(string format, string control, double zaribRial, long id, long id2, decimal sum, DateTime date, string cashierCode, int deviceNo = 0)
        {
            _format = format ?? "";
            _control = control ?? "";
            _zaribRial = zaribRial;
            _id = id;
            _id2 = id2;
            _sum = sum;
            _date = date;
            _cashierCode = cashierCode ?? "";
            _deviceNo = deviceNo;
        }

        public string TotalBarcode()
        {
            var sb = new StringBuilder(_format.Length);
            var controlIndex = 0;
            var i = 0;
            while (i < _format.Length)
            {
                var ch = char.ToUpperInvariant(_format[i]);
                var length = 1;
                while (i + length < _format.Length && char.ToUpperInvariant(_format[i + length]) == ch)
                    length++;

                if (ch == 'H')
                {
                    for (var k = 0; k < length; k++, controlIndex++)
                        sb.Append(controlIndex < _control.Length ? _control[controlIndex] : '0');
                }
                else
                {
                    var value = FieldValue(ch);
                    if (value == null)
                        sb.Append(_format, i, length);
                    else
                        sb.Append(Fit(value, length));
                }

                i += length;
            }

            return sb.ToString();
        }

        private string FieldValue(char ch)
        {
            switch (ch)
            {
                case 'G':
                    var factor = _zaribRial > 0 ? (decimal)_zaribRial : 1m;
                    return Math.Round(Math.Abs(_sum) / factor, 0, MidpointRounding.AwayFromZero).ToString("0", CultureInfo.InvariantCulture);
                case 'B':
                    return Math.Abs(_id2).ToString(CultureInfo.InvariantCulture);
                case 'A':
                case 'J':
                    return Math.Abs(_id).ToString(CultureInfo.InvariantCulture);
                case 'C':
                    return _cashierCode.Trim();
                case 'T':
                    var pc = new PersianCalendar();
                    if (_date < pc.MinSupportedDateTime || _date > pc.MaxSupportedDateTime)
                        return "0";
                    return $"{pc.GetYear(_date):0000}{pc.GetMonth(_date):00}{pc.GetDayOfMonth(_date):00}";
                case 'D':
                    return Math.Abs(_deviceNo).ToString(CultureInfo.InvariantCulture);
                default:
                    return null;
            }
        }

        private static string Fit(string value, int length)
        {
            return value.Length >= length ? value.Substring(value.Length - length) : value.PadLeft(length, '0');
        }
    }
}
