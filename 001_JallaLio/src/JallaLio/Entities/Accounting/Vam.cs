/*
 * Maps Acc_Vam rows, linking a VamSeporde and a VamGirande side, each a Tafsil with its Moein, up
 * to four Zamen Tafsil rows and an optional Pardakht. Through IVam, Zarib is seen as float and
 * DateSh as a Shamsi string by explicit members that convert on each access, while the class
 * itself stores decimal and DateTime.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_Vam")]
    public class Vam : IVam
    {
        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public int Id2 { get; set; }

        public decimal Zarib { get; set; }
        /// <summary>
        /// Reading through IVam narrows the decimal to float, keeping about seven significant
        /// digits, so 1.23456789 comes back near 1.234568; writing a NaN, infinite or out-of-range
        /// float throws OverflowException.
        /// </summary>
        float IVam.Zarib { get => (float)Zarib; set => Zarib = (decimal)value; }

        [Required]
        public string Description { get; set; }

        public DateTime DateM { get; set; }
        // DateM in the Shamsi calendar, as VamBusiness gives it; not a column.
        string IVam.DateSh { get => PacketParser.Calendar.MiladiToShamsi(DateM); set { } }

        public Guid? PardakhtGuid { get; set; }

        public Guid VamMoeinGuid { get; set; }

        public Guid VamTafsilGuid { get; set; }

        public Guid SepordeMoeinGuid { get; set; }

        public Guid SepordeTafsilGuid { get; set; }

        public bool Status { get; set; }

        public Guid? AghsatGuid { get; set; }

        public decimal Sum { get; set; }

        public Guid? ZamenGuid1 { get; set; }

        public Guid? ZamenGuid2 { get; set; }

        public Guid? ZamenGuid3 { get; set; }

        public Guid? ZamenGuid4 { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public short Average { get; set; }
        public ENMoadel AverageType { get; set; }
        public decimal AverageSum { get; set; }
        public decimal ProfitPercent { get; set; }

        /// <summary>
        /// Tafsil declares six Vam collections, as many as the six Tafsil references here, so each
        /// reference can have its own collection on the Tafsil side.
        /// </summary>
        public Tafsil VamSepordeTafsil { get; set; }

        public Moein VamSepordeMoein { get; set; }

        public Tafsil VamGirandeTafsil { get; set; }

        public Moein VamGirandeMoein { get; set; }

        public Tafsil Zamen1 { get; set; }

        public Tafsil Zamen2 { get; set; }

        public Tafsil Zamen3 { get; set; }

        public Tafsil Zamen4 { get; set; }

        public Pardakht Pardakht { get; set; }
    }
}
