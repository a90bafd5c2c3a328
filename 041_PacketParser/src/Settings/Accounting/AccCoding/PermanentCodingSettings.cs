/*
 * Exposes four account-coding Guids that fall back to fixed defaults from ParentDefaults when
 * unset. Each getter replaces Guid.Empty with its default and stores it; for the two nullable
 * properties, null is replaced the same way. Reading therefore has a side effect: after one get
 * the field holds the default, and a later serialization writes that default out.
 */
using System;
using PacketParser.DefaultsCoding;

namespace PacketParser.Settings.Accounting.AccCoding
{
    public class PermanentCodingSettings
    {
        private Guid productMoeinGuid = Guid.Empty;
        private Guid costMoeinGuid = Guid.Empty;
        private Guid? productTafsilGuid;
        private Guid? costTafsilGuid;

        public Guid ProductMoeinGuid
        {
            get
            {
                // Assigning Guid.Empty does not stick: the next read restores CLSMoein50 and keeps
                // it.
                if (productMoeinGuid == Guid.Empty)
                    productMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein50;

                return productMoeinGuid;
            }
            set => productMoeinGuid = value;
        }

        public Guid CostMoeinGuid
        {
            get
            {
                if (costMoeinGuid == Guid.Empty)
                    costMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29780;

                return costMoeinGuid;
            }
            set => costMoeinGuid = value;
        }

        public Guid? ProductTafsilGuid
        {
            get
            {
                // Null and Guid.Empty both trigger the fallback through ?? Guid.Empty. For
                // example, setting null and then reading yields clsTafsilInventory rather than
                // null.
                if ((productTafsilGuid ?? Guid.Empty) == Guid.Empty)
                    productTafsilGuid = ParentDefaults.TafsilCoding.clsTafsilInventory;

                return productTafsilGuid;
            }
            set => productTafsilGuid = value;
        }

        public Guid? CostTafsilGuid
        {
            get
            {
                if ((costTafsilGuid ?? Guid.Empty) == Guid.Empty)
                    costTafsilGuid = ParentDefaults.TafsilCoding.clsTafsilSoldCost;

                return costTafsilGuid;
            }
            set => costTafsilGuid = value;
        }
    }
}
