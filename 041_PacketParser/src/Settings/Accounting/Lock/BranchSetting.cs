/*
 * Wraps a single list of branch models; ListData stays null until assigned.
 */
using PacketParser.BusinessLayer.Models;
using System.Collections.Generic;

namespace PacketParser.Settings.Accounting.Lock
{
    public class BranchSetting
    {
        public List<BranchModel> ListData { get; set; }
    }
}
