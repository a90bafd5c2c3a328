// Stand-in for AsterNET's manager actions, response and login exception (AsterNET is not served):
// ManagerConnection.SendAction sends an action's public properties as the fields of its AMI packet.
using System;
using System.Collections.Generic;

namespace AsterNET.NetStandard.Manager.Action
{
    public abstract class ManagerAction
    {
        public abstract string Action { get; }
    }

    public class OriginateAction : ManagerAction
    {
        public override string Action => "Originate";
        public string Channel { get; set; }
        public string Context { get; set; }
        public string Exten { get; set; }
        public string Priority { get; set; }
        public string Account { get; set; }
        public string CallerId { get; set; }
        /// <summary>Milliseconds.</summary>
        public int Timeout { get; set; }
        public bool Async { get; set; }
    }
}

namespace AsterNET.NetStandard.Manager.Response
{
    public class ManagerResponse
    {
        public string Response { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
    }
}

namespace AsterNET.NetStandard.Manager.Exceptions
{
    /// <summary>The PBX answered the Login action with an error.</summary>
    public class AuthenticationFailedException : Exception
    {
        public AuthenticationFailedException(string message) : base(message) { }
    }
}
