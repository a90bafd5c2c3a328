/*
 * Carries a context identifier plus two inline-created lists of user and customer-group Guids, and
 * declares a nested Int16-backed report-kind enum.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace EntityCache.Business.Tickets
{
    public class ConditionReport : IHasContext
    {

        public string ContextGuid { get; set; }

        public enum ReportType : Int16
        {
            None = 0,
            RptTickets = 1,
            RptEnterPerson = 2,
            RptFollowUp = 3
        }

        /// <summary>
        /// Both lists start empty, not null, so ids can be added straight after construction.
        /// </summary>
        public List<Guid> LstUsersId = new List<Guid>();
        public List<Guid> LstCustGroupsId = new List<Guid>();

        public ConditionReport(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
