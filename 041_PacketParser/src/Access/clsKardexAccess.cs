/*
 * Serializable access profile, identified by Guid, Name and Type, that holds one on/off flag for
 * each of a set of Rialy_ and Qt_ entries. Every flag starts true with a matching
 * DefaultValue(true), so both constructors yield a profile with everything enabled until flags are
 * cleared. Unlike the other access classes here, none of its members carry PersianName labels.
 */
using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;
using System;
using System.ComponentModel;

namespace PacketParser.Access
{
    [Serializable]
    public class clsKardexAccess
    {

        public Guid Guid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Defaults to EnKardexAccessType.PrdGroup, which the parameterless constructor leaves in
        /// place.
        /// </summary>
        public EnKardexAccessType Type { get; set; } = EnKardexAccessType.PrdGroup;



        /// <summary>
        /// The Rialy_ group opens with fifteen entries, from Rialy_Buy_Vorod through
        /// Rialy_Enteghal_Khoroj, which the Qt_ group repeats name for name.
        /// </summary>
        [DefaultValue(true)]
        public bool Rialy_Buy_Vorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Rialy_BackSell_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Anbargardani_Ezafat_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Tolid_Mahsol_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Enteghal_Vorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Rialy_Receipt_Vorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Rialy_AmaniVorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Rialy_Havale_Khoroj { get; set; } = true;
        [DefaultValue(true)]
        public bool Rialy_AmaniKhoroj { get; set; } = true;

        /// <summary>
        /// Spelled with a lowercase k in khoroj, while Qt_Anbargardani_Kasr_Khoroj uses an
        /// uppercase K, so matching the two groups by name must ignore case or map this pair
        /// explicitly.
        /// </summary>
        [DefaultValue(true)]
        public bool Rialy_Anbargardani_Kasr_khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Sell_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_BackBuy_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Zayeat_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Tolid_Mavad_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Enteghal_Khoroj { get; set; } = true;

        /// <summary>
        /// From here through Rialy_Takhfif are seven Rialy_-only flags with no Qt_ counterpart.
        /// </summary>
        [DefaultValue(true)]
        public bool Rialy_Sood { get; set; } = true;


        [DefaultValue(true)]
        public bool Rialy_TotalSood { get; set; } = true;
        [DefaultValue(true)]
        public bool Rialy_baha_Vahed { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Baha_Finished { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Fi_Kardex { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Bazaryab { get; set; } = true;

        [DefaultValue(true)]
        public bool Rialy_Takhfif { get; set; } = true;


        /// <summary>
        /// The Qt_ group: the same fifteen entries as the first Rialy_ block, then Qt_Mande, which
        /// has no Rialy_ counterpart.
        /// </summary>
        [DefaultValue(true)]
        public bool Qt_Buy_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_BackSell_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Anbargardani_Ezafat_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Tolid_Mahsol_Vorod { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Enteghal_Vorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Qt_Receipt_Vorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Qt_AmaniVorod { get; set; } = true;
        [DefaultValue(true)]
        public bool Qt_Havale_Khoroj { get; set; } = true;
        [DefaultValue(true)]
        public bool Qt_AmaniKhoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Anbargardani_Kasr_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Sell_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_BackBuy_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Zayeat_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Tolid_Mavad_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Enteghal_Khoroj { get; set; } = true;

        [DefaultValue(true)]
        public bool Qt_Mande { get; set; } = true;

        /// <summary>
        /// Leaves Guid as Guid.Empty, Name null, Type PrdGroup and every flag true.
        /// </summary>
        public clsKardexAccess()
        {

        }
        /// <summary>
        /// Sets only the identity members; every flag keeps its true initializer, so a new profile
        /// enables all entries.
        /// </summary>
        public clsKardexAccess(Guid guid, string name, EnKardexAccessType type)
        {
            Guid = guid;
            Name = name;
            Type = type;
        }
    }
}
