/*
 * An AsterNET user event that carries an Agent string and is built from the manager connection
 * that raised it.
 */
using AsterNET.NetStandard.Manager.Action;
using AsterNET.NetStandard.Manager.Event;

namespace IssabelCore
{
    public class UserAgentLoginEvent : UserEvent
    {
        private string agent;

        public string Agent { get => agent; set => agent = value; }

        public UserAgentLoginEvent(AsterNET.NetStandard.Manager.ManagerConnection source) : base(source)
        {
        }
    }
}
