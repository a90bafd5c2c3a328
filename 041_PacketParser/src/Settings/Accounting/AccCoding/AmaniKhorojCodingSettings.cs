/*
 * Holds the credit Moein account Guid for products, falling back to a default when the value is
 * unset.
 */
using PacketParser.DefaultsCoding;
using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    public class AmaniKhorojCodingSettings
    {
        Guid credit_MoeinGuid_Product = Guid.Empty;
        public Guid Credit_MoeinGuid_Product
        {
            get
            {
                // On read, an unset value or CLSMoein50 is replaced with CLSMoein_HesabEntezami_Ma
                // and stored, so CLSMoein50 is never returned.
                if (credit_MoeinGuid_Product == Guid.Empty || credit_MoeinGuid_Product == ParentDefaults.MoeinCoding.CLSMoein50)
                {
                    credit_MoeinGuid_Product = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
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
