/*
 * Entity for Global_SarNakhNumbers rows: a titled number that belongs to one SarNakh through
 * SarNakhGuid. Title is capped at 500 characters, and Number has no length limit here.
 */
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    [Table("Global_SarNakhNumbers")]
    public class SarNakhNumbers : ISarNakhNumbers
    {

        #region Prop
        public string Number { get; set; }
        public Guid SarNakhGuid { get; set; }
        [MaxLength(500)]
        public string Title { get; set; }
        #endregion

        #region Virtual
        public SarNakh SarNakh { get; set; }
        #endregion
    }
}
