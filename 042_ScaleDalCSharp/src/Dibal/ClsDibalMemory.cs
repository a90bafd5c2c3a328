/*
 * Declares ClsDibalMemory in the Dibal namespace as a public class with no members.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System.Data.SqlClient;

namespace ScaleDal_CSharp.Dibal
{
    public class ClsDibalMemory
    {
    }

}
