using System.ComponentModel;
using Newtonsoft.Json;


namespace PacketParser.Records.TaxService
{
    /// <summary>
    /// Structure returned from Tax for a Economic code request
    /// </summary>
    public record TaxEconomicCodeRecord
    {
        /// <summary>
        /// Record equality compares these backing fields, so two results are equal only when all
        /// seven values match. Any field added here also takes part in that comparison.
        /// </summary>
        private string taxClientId;
        private string nameTrade;
        private string taxpayerStatus;
        private string taxpayerType;
        private string postalcodeTaxpayer;
        private string addressTaxpayer;
        private string economicCode;

        /// <summary>
        /// Create a new instance of the <see cref="TaxEconomicCodeRecord"/> class.
        /// Requires the Client id to populate.
        /// </summary>
        /// <param name="taxClientId">The client id from Tax</param>
        public TaxEconomicCodeRecord(string taxClientId)
        {
            // Only the client id is set here. The other fields stay null rather than "", because
            // the DefaultValue attributes are metadata for the serialiser and assign nothing.
            TaxClientId = taxClientId;
        }

        /// <summary>
        /// Gets the key name for this class.
        /// </summary>
        [JsonIgnore]
        public static string KeyName { get { return "TaxEconomicCodeResult"; } }

        /// <summary>
        /// Gets the TaxClientId of the object
        /// </summary>
        public string TaxClientId
        {
            get { return taxClientId; }
            // The id can only be set through the constructor. When deserialising, Json.NET binds
            // the id by matching the parameter name taxClientId, so renaming that parameter stops
            // the id from being filled in.
            private set { taxClientId = value; }
        }

        /// <summary>
        /// Gets or Sets the NameTrade of the object.
        /// </summary>
        [DefaultValue("")]
        public string NameTrade { get => nameTrade; set => nameTrade = value; }

        /// <summary>
        /// Gets or Sets the TaxpayerStatus of the object.
        /// </summary>
        [DefaultValue("")]
        public string TaxpayerStatus { get => taxpayerStatus; set => taxpayerStatus = value; }

        /// <summary>
        /// Gets or Sets the TaxpayerType of the object.
        /// </summary>
        [DefaultValue("")]
        public string TaxpayerType { get => taxpayerType; set => taxpayerType = value; }

        /// <summary>
        /// Gets or Sets the PostalcodeTaxpayer of the object.
        /// </summary>
        [DefaultValue("")]
        public string PostalcodeTaxpayer { get => postalcodeTaxpayer; set => postalcodeTaxpayer = value; }

        /// <summary>
        /// Gets or Sets the AddressTaxpayer of the object.
        /// </summary>
        [DefaultValue("")]
        public string AddressTaxpayer { get => addressTaxpayer; set => addressTaxpayer = value; }

        /// <summary>
        /// Gets or Sets the EconomicCode of the object.
        /// </summary>
        [DefaultValue("")]
        public string EconomicCode { get => economicCode; set => economicCode = value; }
    }
}
