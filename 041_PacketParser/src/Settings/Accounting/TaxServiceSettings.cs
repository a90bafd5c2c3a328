/*
 * Serializable settings for a tax service client: an enable flag, bill type, endpoint URL, client
 * id, token type and key pair. The service starts disabled, and the bill type starts as Disable.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PacketParser.Entities;
using static System.Net.WebRequestMethods;

namespace PacketParser.Settings.Accounting
{
    public class TaxServiceSettings : Serializable<TaxServiceSettings>
    {
        public string SellerBranchNumber { get; set; }
        [DefaultValue(false)]
        public bool TaxServiceEnable { get; set; } = false;

        [DefaultValue(EnTaxBillType.Disable)]
        public EnTaxBillType TaxBillType { get; set; } = EnTaxBillType.Disable;
        public List<string> DefaultUrls
        {
            get
            {
                // A null or empty list is replaced on read by the two built-in URLs and stored, so
                // reading DefaultUrls never gives an empty list; setting an empty list lasts only
                // until the next get.
                if (_taxUrlList?.Any() != true)
                {
                    _taxUrlList = new List<string>() { "https://tp.tax.gov.ir/req/api/", "https://sandboxrc.tax.gov.ir/req/api/", };
                }
                return _taxUrlList;
            }
            set
            {
                _taxUrlList = value;
            }

        }
        /// <summary>
        /// Starts empty, so the first read of DefaultUrls fills in the built-in pair.
        /// </summary>
        private List<string> _taxUrlList = new List<string>();
        public string URL { get; set; } = "";
        public string ClientId { get; set; } = "";
        [DefaultValue(EnTaxTokenType.SoftwareToken)]
        public EnTaxTokenType TokenType { get; set; } = EnTaxTokenType.SoftwareToken;
        public string PublicKey { get; set; } = "";
        public string PrivateKey { get; set; } = "";
    }
}
