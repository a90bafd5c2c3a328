/*
 * Entity Framework mappings for a stored report definition and its parameter rows. ReportGenerator
 * keeps the title, description, required Rpt content, version and status in
 * Global_ReportGenerator. Each ReportGeneratorDet row in Global_ReportGeneratorDet names one
 * parameter, its filter type and its position. Each row links back to its report through
 * MasterGuid and Master.
 */
using System.ComponentModel.DataAnnotations;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities;
using System.Collections.Generic;

namespace JallaLio.Entities.Accounting
{
    [Table("Global_ReportGenerator")]
    public class ReportGenerator : IReportGenerator
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }        
        [Required, MaxLength(200)]
        public string Title { get; set; }
        [Required]
        public string Description { get; set; } 
        [Required]
        public string Rpt { get; set; }
        public int Version { get; set; }
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// Defaults to true, so a newly constructed report counts as active until a caller clears
        /// it.
        /// </summary>
        public bool Status { get; set; } = true;
        public StiType? Type { get; set; }

        public Document? Document { get; set; }
        public MaliYearSanadType MaliYearSanadType { get; set; }
        public ICollection<ReportGeneratorDet> Details { get; set; }
    }

    [Table("Global_ReportGeneratorDet")]
    public class ReportGeneratorDet : IReportGeneratorDet, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Stored in the RepGuid column, while the property name still matches the Master
        /// navigation plus its Guid key.
        /// </summary>
        [Column("RepGuid")]   
        public System.Guid MasterGuid { get; set; }
        [Required, MaxLength(200)]
        public string ParameterName { get; set; }
        public EnReportGeneratorFilterType ParameterType { get; set; }
        public short OrderIndex { get; set; }
        public bool Status { get; set; }


        public  ReportGenerator Master { get; set; }
    }
}
