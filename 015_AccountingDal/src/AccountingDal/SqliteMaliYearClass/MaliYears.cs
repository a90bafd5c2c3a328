/*
 * Holds one locally stored fiscal-year entry: an id from ListMaliYears.NextId, name, credentials
 * with a save-password flag, database Guid, creation time and database path.
 */
using System;

namespace AccountingDal.SqliteMaliYearClass
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType()]
    public class MaliYears
    {
      public int id { get; set; }
        public string MaliYearName { get; set; } = "";
        public string UserName { get; set; } = "";
        public string PassWord { get; set; } = "";
        public bool SavePass { get; set; }
        public Guid DbGuid { get; set; }
        public DateTime CreateTime { get; set; }  
        public string DataBasePath { get; set; }  
    }
}
