using System.Windows.Forms;
using AccountingUi.Bazsazi;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Setting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using FormCustom.Properties;
using FormCustom.Utilities;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using AccountingUi.Hesab;
using AccountingUi.Hesab.Account;
using System.Linq.Expressions;
using System.Windows.Forms.VisualStyles;
using Stimulsoft.Report;
using PrintV6;
using AccountingUi.Hesab.Anbar;
using AccountingUi.Setting.AccessData;
using AccountingUi.Codings.CheckUserAccess.Anbar;
using AccountingUi.Codings.CheckUserAccess.Cost;
using Telerik.WinControls;
using AccountingDal.Fendador;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.RibbonView;
using Modem.Dal;
using Telerik.WinControls.StyleProvider;
using AccountingUi.Bazsazi.BazsaziDataBaje;
using PacketParser.Settings.Accounting;
using ExcelDataReader;
using Newtonsoft.Json;
using AccountingUi.FrmMainPartials.Dashboard;

using AccountingUi.Hesab.Cheque.TajmiPartials;

using CheckUserAccess = AccountingUi.Codings.CheckUserAccess;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
    }
}
