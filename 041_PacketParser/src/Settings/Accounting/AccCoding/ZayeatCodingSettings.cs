/*
 * Holds the credit Moein account Guid for products, defaulting to CLSMoein50.
 */
using PacketParser.DefaultsCoding;
using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    public class ZayeatCodingSettings
    {

        Guid credit_MoeinGuid_Product = Guid.Empty;
        Guid credit_TafsilGuid_Product = Guid.Empty;
        public Guid Credit_MoeinGuid_Product
        {
            get
            {
                // Only Guid.Empty is replaced on read; any other value, CLSMoein50 included, is
                // returned as it was set.
                if (credit_MoeinGuid_Product == Guid.Empty)
                {
                    credit_MoeinGuid_Product = ParentDefaults.MoeinCoding.CLSMoein50;
                }
                return credit_MoeinGuid_Product;
            }
            set => credit_MoeinGuid_Product = value;
        }
        /// <summary>
        /// Always null, and there is no setter.
        /// </summary>
        public Guid? Credit_TafsilGuid_Product => null;

    }
}
