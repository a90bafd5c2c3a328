/*
 * Extends WebContactUs with a Checked flag. ContactUsMapper fills this type but never sets the
 * flag.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PayamakUi;
using Serilog;
using System.Data.SqlClient;
using AccountingUi.SiteManagement.ApiConsumers;
using PacketParser.Filters;

namespace AccountingUi.SiteManagement.Classess
{
    public class ClsContactUS : WebContactUs
    {
        public bool Checked { get; set; }
    }
}
