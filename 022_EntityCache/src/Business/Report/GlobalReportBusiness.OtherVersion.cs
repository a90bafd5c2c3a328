/*
 * Static report lookups, each resolving the per-context cache with ClsCache.GetCache(contextGuid)
 * and passing the call straight to its CacheRepository.Reports object. No state is held here, and
 * every call looks the cache up again, so contextGuid alone decides whose data comes back. The
 * repository's task is returned as it is, without awaiting, so an exception raised while resolving
 * the cache is thrown at the call itself rather than stored in the returned task. Cancellation
 * tokens and the transaction name are only forwarded, never read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using EntityCache.Utility;
using EntityCache.Models.Accounting;
using EntityCache.Types;
using EntityCache.Models;
using EntityCache.Models.BaseAcc;
using EntityCache.Models.Cdn;
using EntityCache.Models.Control;
using EntityCache.Models.EShop;
using EntityCache.Models.Expertness;
using EntityCache.Models.FormGenerator;
using EntityCache.Models.Hesabfa;
using EntityCache.Models.Kasbokar;
using EntityCache.Models.Logging;
using EntityCache.Models.MainModule;
using EntityCache.Models.Petty;
using EntityCache.Models.POS;
using EntityCache.Models.Print;
using EntityCache.Models.PrnSettingV2;
using EntityCache.Models.SalesHistory;
using EntityCache.Models.Scale;
using EntityCache.Models.Server;
using EntityCache.Models.UserMenu;
using EntityCache.Models.Wallet;
using LinqKit;
using Microsoft.SqlServer.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BaseItems;
using PacketParser.BaseServices.FromOutput;
using PacketParser.BaseServices.FromPublic;
using PacketParser.BaseServices.FromPublic.Hubs;
using PacketParser.DataAccess.Context;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventHandlers;
using PacketParser.Extensions.ConsoleExtension;
using PacketParser.Extensions.DataProcesses;
using PacketParser.Extensions.EntityExtension;
using PacketParser.Extensions.EntityExtension.Utility;
using PacketParser.Extensions.Http.AspNetCore;
using PacketParser.Gateways.ToNetwork;
using PacketParser.LogManager;
using PacketParser.Models.Message.Print;
using PacketParser.Models.Message.Receive;
using PacketParser.Models.Message.Send;
using PacketParser.Models.StaticModels;
using PacketParser.Processes;
using PacketParser.Extensions.IntExtension;
using PacketParser.Models.ExtraModels;
using Microsoft.EntityFrameworkCore;
using EntityCache.Models.Reports;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.BaseServices.FromOutput.Hubs;
using PacketParser.Models.Message.Send.Inner;
using EntityCache.Business.Output.Messenger.Internal;
using PacketParser.Extensions.Print;
using PacketParser.BaseServices.FromOutput.Print;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Quartz;
using Quartz.Impl;
using Quartz.JobFactories;
using System.Linq.Expressions;
using System.Runtime.Caching;
using System.Runtime.CompilerServices;
using Quartz.Collection;
using EntityCache.Models.SettingV2;
using NPOI.HSSF.Record.Chart;
using Microsoft.AspNetCore.Identity;
using EntityCache.TypeGenerators;
using TypeGen.Core.TypeAnnotations;
using Microsoft.AspNetCore.Http;
using Ninject;
using EntityCache.DependencyInjection;
using EntityCache.Models.ProjectCustomTypes;
using FastExpressionCompiler;
using PacketParser.Types;
using PacketParser.Processes.Service.Migration.Employee;

namespace EntityCache.Business.Report
{
    /// <summary>
    /// A stateless facade: all of its members are static, so callers never create an instance.
    /// </summary>
    public class GlobalReportBusiness
    {
        public static Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(string contextGuid , CancellationToken token = default , string tranName = "")
        {
            // The token and tranName are forwarded unchanged, including their default values when
            // the caller omits them.
            return ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetAllAccountTreeAsync(token , tranName);
        }

        public static Task<PayamakManage> GetPayamakManageAsync(string contextGuid, DateTime d1 , DateTime d2 , CancellationToken token = default , string tranName = "")
        {
            // Nothing here checks that d1 comes before d2; the pair reaches the repository in the
            // same order it was given.
            return ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetPayamakManageAsync(d1 , d2 , token , tranName);
        }

        public static Task<WebDepartmentEntitySummery> GetDepartmentEntitySummeryAsync(string contextGuid , CancellationToken token = default , string tranName = "")
        {
            // The null-conditional chain turns a missing CacheRepository or Reports object into a
            // completed task whose result is null, so callers must handle a null summary; the
            // ClsCache.GetCache call itself has no such guard. The two methods above have no
            // chain, so a null repository there throws NullReferenceException at the call.
            return ClsCache.GetCache(contextGuid).CacheRepository?.Reports?.GetDepartmentEntitySummeryAsync(token , tranName) ?? Task.FromResult<WebDepartmentEntitySummery>(null);
        }
    }
}
