/*
 * Wraps a TicketStatusEnum value so that a status can be listed together with its display text.
 * GetAllTicketStatus builds one instance per enum value, in the order Enum.GetValues returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business.Tickets
{
    public class TicketStatusClass : IHasContext
    {
        public TicketStatusEnum TicketSt { get; set; }        

        /// <summary>
        /// Computed on every read from TicketSt, so it follows any later change to TicketSt.
        /// </summary>
        public string DescTicketSt
        {
            get { return TicketSt.GetDisplay(); }
        }

        public string ContextGuid { get; set; }

        public TicketStatusClass(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// ContextGuid stays null with this constructor and with the parameterless one.
        /// </summary>
        public TicketStatusClass(TicketStatusEnum ticketSt)
        {
            TicketSt = ticketSt;
        }

        public TicketStatusClass()
        {
        }

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static List<TicketStatusClass> GetAllTicketStatus()
        {
            // The monitor is disposed when the method returns, on the normal path and also after a
            // logged exception.
            using (var jm = new JaegerMonitor())
            {
                var result = new List<TicketStatusClass>() ;
                try
                {
                    foreach (var item in Enum.GetValues(typeof(TicketStatusEnum)).Cast<TicketStatusEnum>())
                    {
                        result.Add(new TicketStatusClass{TicketSt = item});
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                }
                return result;
            }
        }
    }
}
