using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One state a grouped error can be in (the main server's ClsErrorState reads and saves them): its name and
    /// description, whether it is in use, its icon, and the states it may change to next.
    /// </summary>
    public class WebErrorState
    {
        public short Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; }
        public short IconIndex { get; set; }
        public List<short> NextStates { get; set; }
    }
}
