/*
 * Public fields: two connection strings, a decimal value and a default product Guid.
 */
using System;

namespace PacketParser.Scale.Entities
{
    public class BaseScaleSettings
    {
        public string ConnectionStringDibal;
        public string ConnectionStringRadin;
        public decimal ZaribRial;
        public Guid DefaultProductGuid;
    }
}
