using System.Collections.Concurrent;
using Dapper;
using EntityCache.Core;
using EntityCache.Interface;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Extension;
using Serilog;
using System.Data.SqlClient;
using ClientHubCore;
using ClientHubCore.Interfaces;
using Ninject;
using PacketParser;
using PacketParser.Entities.Cache.PacketParser.Entities.Cache;

namespace EntityCache.Business.Accounting
{
}
