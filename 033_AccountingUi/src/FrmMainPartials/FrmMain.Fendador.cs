using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using _0_Framework.Aspects;
using _0_Framework.Application;
using AccountingDal.Fendador;
using AccountingDAL;
using AccountingDAL.Common;
using AccountingDAL.Managers;
using AccountingDAL.Managers.ReportManagers;
using AccountingDAL.Models;
using AccountingUi.EntitiesForDisplay;
using CDMS.Common.Services;
using CDMS.Models;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Elkood;
using ERP.Repositories.Managers;
using Fendador.MessageHandler;
using Fendador.SocketServer;
using FormCustom;
using JALLEDEX;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Payamak_Hesabdari;
using PacketParser.BusinessLayer;
using PacketParser.DataAccessLayer;
using PacketParser.Entities;
using PacketParser.ServiceLayer.BaseBusinesses.Query;
using PacketParser.BackUpJaegerDateDifference;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Services;
using PacketParser.BusinessLayer.Services.IServices;
using PacketParser.BusinessLayer.Services.IServices.SMS;
using PacketParser.Dtos.Systems;
using Serilog;
using Serilog.Enrichers;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.DotNetBar.Ribbon;
using Stimulsoft.Controls.Win.DotNetBar.WinForms;
using Stimulsoft.Report;
using ClientHubStandard;
using ClientHubStandard.Dtos;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.FinancialSecretary;
using DataGridViewAutoFilter;
using PacketParser.Numerical;
using PacketParser.Numerical.Businesses;
using Telerik.WinControls.UI;
using AccountingDAL.Common.ErrorLogs;
using Accounting.Validations;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : FormCustom.AccountingBaseForm, IMasterBaseForm
    {
    }
}
