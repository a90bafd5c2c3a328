/*
 * Defines a user event that carries an Agent value, adding only that settable property to
 * UserEvent and passing its connection to the base constructor.
 */
using AsterNET.NetStandard;
using AsterNET.NetStandard.Manager;
using AsterNET.NetStandard.Manager.Event;

namespace ConsoleApp1
{
    public class UserAgentLoginEvent : UserEvent
    {
        private string agent;
        public string Agent
        {
            get { return agent; }
            set { agent = value; }
        }

        public UserAgentLoginEvent(ManagerConnection source) : base(source)
        {
        }
    }
}
