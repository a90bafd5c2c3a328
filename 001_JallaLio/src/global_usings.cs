global using FastMember;

global using AccessCache.CacheModels.Models.Committees;
global using AccessCache.CacheModels.Models.Core;
global using AccessCache.CacheModels.Models.Logs;
global using AccessCache.CacheModels.Models;
global using AccessCache.CacheModels.Models.Offices;
global using AccessCache.CacheModels.Models.Structures;
global using AccessCache.CacheModels.Models.Users;
global using AccessCache.CacheRepository.CacheRepository;
global using AccessCache.Constants.Enum;
global using AccessCache.Constants.Errors;
global using AccessCache.Constants.Models;
global using AccessCache.Constants.States;
global using AccessCache.Constants.Static;
global using AccessCache.Core.Entities;
global using AccessCache.Core.Models;
global using AccessCache.Core.Repository;
global using AccessCache.Core;
global using AccessCache.Errors;
global using AccessCache.Models;

global using AccMobile.Model;
global using AccMobile.Server;

global using AccSocket.Constants;
global using AccSocket.Core.Entities;
global using AccSocket.Core.Models;
global using AccSocket.Core.Repository;
global using AccSocket.Core;
global using AccSocket.CST;

global using JallaLio.odbc.AccDatabase;
global using JallaLio.odbc.AccServerPrefixes;
global using JallaLio.odbc.AccServices;
global using JallaLio.odbc.Plans;
global using JallaLio.Persistence.Repositories;
global using JallaLio.Persistence.Repositories.Mobile;
global using JallaLio.Persistence.Repositories.ProcedureHelper;
global using JallaLio.Persistence.Repositories.ProcedureHelper.ProcedureHelperStandard;
global using JallaLio.Persistence.Repositories.Settings;
global using JallaLio.Persistence.Repositories.Structure;
global using JallaLio.Persistence.Repositories.Synchro;
global using JallaLio.Persistence.Settings;

global using JallaLio.Persistence.SyncChange;

global using JallaLio.Core;

global using ACCEntitiesStandardSupport;

global using ClientDll;
global using ClientDll.Client;
global using ClientDll.Common;
global using ClientDll.Packets;

global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.Input;

global using CoreServerControl;

global using DirectoryHelper.Control;
global using DirectoryHelper.Enums;
global using DirectoryHelper.Models;

global using EntityCache.ApiData.Addresses;
global using EntityCache.ApiData.Versions;
global using EntityCache.ApiData;
global using EntityCache.Assets;
global using EntityCache.Business.Accounting;
global using EntityCache.Business.Committee;
global using EntityCache.Business.Communications;
global using EntityCache.Business.DocsManagement;
global using EntityCache.Business.Plans;
global using EntityCache.Business.Printing;
global using EntityCache.Business.Settings;
global using EntityCache.Business.Sms;
global using EntityCache.Business.Structures;
global using EntityCache.Business.Task;
global using EntityCache.Business.Tickets;
global using EntityCache.Business.Users;
global using EntityCache.Business.All.Plans;
global using EntityCache.Constants;
global using EntityCache.Core.BusinessInterfaces.ETabl;
global using EntityCache.Core.BusinessInterfaces;
global using EntityCache.Core.Entities;
global using EntityCache.Core.Repository.Accounting;
global using EntityCache.Core.Repository.Committee;
global using EntityCache.Core.Repository.Communications;
global using EntityCache.Core.Repository.DocsManagement;
global using EntityCache.Core.Repository.Plans;
global using EntityCache.Core.Repository.Printing;
global using EntityCache.Core.Repository.Settings;
global using EntityCache.Core.Repository.Sms;
global using EntityCache.Core.Repository.Structures;
global using EntityCache.Core.Repository.Task;
global using EntityCache.Core.Repository.Tickets;
global using EntityCache.Core.Repository.Users;
global using EntityCache.Core;
global using EntityCache.DataSource.Concrete;
global using EntityCache.DataSource.Helper;
global using EntityCache.DataSource.Interface;
global using EntityCache.ModelStandard.Enum;
global using EntityCache.ModelStandard.Model.Statements;
global using EntityCache.Msg;
global using EntityCache.Repository.Others;
global using EntityCache.Repository.Sanads;
global using EntityCache.Repository.Structures;
global using EntityCache.ServerRequest;
global using EntityCache.Statements;
global using EntityCache.StimulsoftSetting;
global using EntityCache.Tools;
global using EntityCache.Types;
global using EntityCache.Visitor;

global using EntityFrameworkCore.EFCacheHelper;

global using IdentityServiceSystem;

global using Instances.Addressing;

global using Microsoft.EntityFrameworkCore;

global using Ninject.Activation;
global using Ninject.Extensions.Factory;
global using Ninject.Infrastructure.Disposal;
global using Ninject.Modules;
global using Ninject.Parameters;
global using Ninject.Syntax;
global using Ninject;
global using PacketBuilder.Common;
global using PacketBuilder.EndPoint;
global using PacketBuilder.Model;
global using PacketParser.Common;
global using PacketParser.Entities.Base;
global using PacketParser.Entities.Interfaces;
global using PacketParser.Entities;
global using PacketParser.Events;
global using PacketParser.Mapping;
global using PacketParser.Utilities.Linq;
global using PacketParser.Utilities.Text;
global using PacketParser;

global using RSA;
global using RSA.EntityFrameworkCore;

global using ServiceSystemTypes;

global using Services.Server;

global using SharedMemoryController;

global using SignalRCoreClient;
global using SignalRCoreClient.Common;
global using SignalRCoreClient.Hubs;
global using SignalRCoreClient.Tools;

global using Stimulsoft.Report;
global using Stimulsoft.Report.Components;
global using Stimulsoft.Report.Dictionary;
global using Stimulsoft.Report.Engine;
global using Stimulsoft.Report.Export;
global using Stimulsoft.Report.Export.Xls;
global using Stimulsoft.Report.Export.Xps;

global using System.Collections;
global using System.Collections.Concurrent;
global using System.Collections.Generic;
global using System.Collections.ObjectModel;
global using System.ComponentModel.DataAnnotations;
global using System.ComponentModel.DataAnnotations.Schema;
global using System.Data;
global using System.Threading;
global using System.Threading.Tasks;

global using Tcp.Server;
global using TraceInstances;
