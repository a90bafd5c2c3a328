using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A menu grid (rows, columns, title) whose items are WebMenuItem rows.
    /// </summary>
    public class WebMenu : Serializable<WebMenu>, IMenu
    {
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public EnMenuType Type { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
