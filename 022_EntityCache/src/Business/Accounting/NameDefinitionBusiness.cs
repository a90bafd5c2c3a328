using System.Collections.Concurrent;
using Dapper;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System.Data.SqlClient;
using Ninject;
using PacketParser;

namespace EntityCache.Business.Accounting
{
}
