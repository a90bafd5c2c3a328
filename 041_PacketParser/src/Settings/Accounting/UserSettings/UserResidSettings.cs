/*
 * Per-user filter display options; both filters are shown by default.
 */
using PacketParser.Entities.Accounting;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserResidSettings
    {

        [DefaultValue(true)]
        public bool DisplayFilterDate { get; set; } = true;
        
        [DefaultValue(true)]
        public bool DisplayFilterStatus { get; set; } = true;

        /// <summary>
        /// Stays null until it is set, so readers must allow for null.
        /// </summary>
        public List<int> SelectedStatus { get; set; }


    }
}
