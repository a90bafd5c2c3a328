/*
 * Declares DataSourceModel, a class that has no members in this code.
 */
using PacketParser.Entities;

namespace AccountingUi.SiteManagement.Classess
{
    public class DataSourceModel
    {
    }
}
