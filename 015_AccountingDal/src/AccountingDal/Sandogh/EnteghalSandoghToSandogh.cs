/*
 * Holds the values of one record in plain get/set properties, with no loading, saving or checks of
 * its own. The values are two Guids GuidSandogh1 and GuidSandogh2, a Price, DateM, a document
 * number and status, and two text numbers.
 */
using System;
using System.Data.SqlClient;


namespace AccountingDal.Sandogh
{
    public class EnteghalSandoghToSandogh
    {
        #region Propertys

        public Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        public PacketParser.Entities.SanadSt SanadST { get; set; }
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public Guid GuidSandogh1 { get; set; }
        public Guid GuidSandogh2 { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public string Number1 { get; set; }
        public string Number2 { get; set; } 
        #endregion

    }
}
