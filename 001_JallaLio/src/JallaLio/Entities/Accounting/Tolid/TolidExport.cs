/*
 * Entity Framework mappings for Tolid output rows and for reusable Tolid formulas. Each
 * TolidExport row belongs to one Tolid through MasterGuid and names a product, a depot, a
 * quantity, a price and an optional serial. It also carries optional V2 values and an optional
 * TolidFormulaGuid with a TolidFormulaIndex. A TolidFormula groups export, Mavad and Hazine rows
 * plus a Products collection. TolidFormulaExport and TolidFormulaHazine rows point back to their
 * formula through MasterGuid and Master.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Export")]
    public class TolidExport : ITolidExport
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public string Serial { get; set; }
        [Required]
        public string Description { get; set; }
        public decimal? V2Qt { get; set; }
        public decimal? V2Price { get; set; }
        public Guid? V2Guid { get; set; }
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }

        /// <summary>
        /// Not stored, and with no setter, initializer or constructor assigning it, this reads
        /// false for every instance.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public Tolid Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public ProductVahed Vahed { get; set; }
        public string MetaData { get; set; }
    }

    [Table("Acc_Tolid_Formula")]
    public class TolidFormula : ITolidFormula
    {
        [Key]

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Title and Description are required, so their columns are created as NOT NULL.
        /// </summary>
        [Required]
        public string Title { get; set; }
        [Required]
        public string Description { get; set; }

        public ICollection<TolidFormulaExport> TolidFormulaExport { get; set; }
        public ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; }
        /// <summary>
        /// The property is spelled TolidFormulaHaizne, so code and queries must use that spelling
        /// when they include Hazine rows.
        /// </summary>
        public ICollection<TolidFormulaHazine> TolidFormulaHaizne { get; set; }
        public ICollection<Product> Products { get; set; }
        public string MetaData { get; set; }
    }

    [Table("Acc_Tolid_Formula_Export")]
    public class TolidFormulaExport : ITolidFormulaExport
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        /// <summary>
        /// Only a quantity is kept per formula output line; unlike TolidExport there is no price or
        /// serial here.
        /// </summary>
        public decimal Quantity { get; set; }
        public Guid? V2Guid { get; set; }
        [Required]
        public string Description { get; set; }

        [NotMapped]
        public bool Status { get; }

        public TolidFormula Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public ProductVahed Vahed { get; set; }
        public string MetaData { get; set; }
    }

    [Table("Acc_Tolid_Formula_Hazine")]
    public class TolidFormulaHazine : ITolidFormulaHazine
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }

        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// Nullable, so a Hazine line can carry a Moein without any Tafsil, and the Tafsil
        /// navigation is then null.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        public decimal Price { get; set; }
        public HazineType Type { get; set; }

        [Required]
        public string Description { get; set; }

        [NotMapped]
        public bool Status { get; }

        public TolidFormula Master { get; set; }
        public Tafsil Tafsil { get; set; }
        public Moein Moein { get; set; }
        public string MetaData { get; set; }
    }
}
