/*
 * Holds the address of an Issabel server as a plain IP string and port number pair; the struct has
 * no behavior and is internal to its assembly.
 */
using AsterNET.Manager;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Transactions;
using IssabelCore.Business.QueueManager;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using IssabelCore.DTO;
using PacketParser.Entities;

namespace IssabelCore.Business
{
    struct IssableInstanceInfo
    {
        public string Ip;
        public int Port;
    }


}
