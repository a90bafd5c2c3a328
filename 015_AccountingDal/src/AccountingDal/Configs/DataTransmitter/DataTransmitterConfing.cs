/*
 * Plain settings object with no logic: Document, Guid and object tuples in ListData, EntityPart
 * and Guid tuples in ListValidation, the owning CacheBaseForm, a chosen SqlMaliYears entry and
 * several flags.
 */
using FormCustom.Cache;
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace AccountingDal.Configs.DataTransmitter
{
    public class DataTransmitterConfing
    {
        public bool SelectMaliYear { get; set; } = true;

        public List<Tuple<Document, Guid, object>> ListData { get; set; }
        public List<Tuple<EntityPart, Guid>> ListValidation { get; set; }
        public CacheBaseForm Owner { get; set; }
        public bool AskQuestion { get; set; }
        public SqlServerMaliYearClass.SqlMaliYears SelectedMaliYear { get; set; }

        public bool ReverseAnbarGardani { get; set; }
        public string AnbarGardaniDescription { get; set; } = "";
    }
}
