/*
 * Holds the debit Moein account Guid for products, falling back to a default when the value is
 * unset.
 */
using PacketParser.DefaultsCoding;
using System;

namespace PacketParser.Settings.Accounting.AccCoding
{
    public class AmaniVorodCodingSettings
    {
        Guid debit_MoeinGuid_Product = Guid.Empty;
        public Guid Debit_MoeinGuid_Product
        {
            get
            {
                // On read, an unset value or CLSMoein50 is replaced with
                // CLSMoein_HesabEntezami_Digaran and stored, so CLSMoein50 is never returned.
                if (debit_MoeinGuid_Product == Guid.Empty || debit_MoeinGuid_Product == ParentDefaults.MoeinCoding.CLSMoein50)
                {
                    debit_MoeinGuid_Product = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                }
                return debit_MoeinGuid_Product;
            }
            set => debit_MoeinGuid_Product = value;
        }
        /// <summary>
        /// Always null, and there is no setter.
        /// </summary>
        public Guid? Debit_TafsilGuid_Product => null;

    }
}
