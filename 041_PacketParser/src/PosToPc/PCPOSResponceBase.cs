using System;
using System.Collections.Generic;
using System.Globalization;

namespace PacketParser.PosToPc
{
    /// <summary>
    /// Reply of a card reader (PC-POS). The raw reply is "LLLL" (length) followed by fields, each
    /// a two-letter tag, a three-digit length and the value; each getter gives its field labelled
    /// as "TAG = value" ("" when the reply lacks it).
    /// </summary>
    public class PCPOSResponceBase
    {
        private string _rawResponse = "";
        private Dictionary<string, string> _fields = new Dictionary<string, string>();

        public string RawResponse
        {
            get => _rawResponse;
            set
            {
                _rawResponse = value ?? "";
                _fields = Parse(_rawResponse);
            }
        }

        private static Dictionary<string, string> Parse(string raw)
        {
            var fields = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(raw))
                return fields;
            int i = raw.Length >= 4 && int.TryParse(raw.Substring(0, 4), NumberStyles.None, CultureInfo.InvariantCulture, out _) ? 4 : 0;
            while (i + 5 <= raw.Length)
            {
                var tag = raw.Substring(i, 2);
                if (!int.TryParse(raw.Substring(i + 2, 3), NumberStyles.None, CultureInfo.InvariantCulture, out var len))
                    break;
                i += 5;
                len = Math.Min(len, raw.Length - i);
                if (!fields.ContainsKey(tag))
                    fields[tag] = raw.Substring(i, len);
                i += len;
            }
            return fields;
        }

        internal string GetField(string tag)
        {
            return _fields.TryGetValue(tag, out var value) ? value : "";
        }

        private string Labelled(string tag)
        {
            return _fields.TryGetValue(tag, out var value) ? $"{tag} = {value}" : "";
        }

        /// <summary>
        /// Response code of the transaction (field RS); "00" is success.
        /// </summary>
        public string GetTrxnResp() => Labelled("RS");

        public string GetTerminalID() => Labelled("TM");

        public string GetTrxnDateTime() => Labelled("TI");

        public string GetTraceNo() => Labelled("TR");

        /// <summary>
        /// Masked card number (field PN).
        /// </summary>
        public string GetPANID() => Labelled("PN");

        /// <summary>
        /// Retrieval reference number of the bank (field RN).
        /// </summary>
        public string GetTrxnRRN() => Labelled("RN");
    }
}
