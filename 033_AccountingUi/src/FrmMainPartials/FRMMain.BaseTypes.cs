using System.Windows.Forms;
using AccountingUi.Bazsazi;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Setting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using FormCustom.Properties;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using AccountingUi.Hesab;
using System.Linq.Expressions;
using System.Windows.Forms.VisualStyles;
using Stimulsoft.Report;
using PrintV6;
using AccountingDal.Fendador;
using Modem.Dal;
using static AccountingUi.Bazsazi.BazsaziDataBaje;
using PacketParser.Settings.Accounting;
using ExcelDataReader;
using Newtonsoft.Json;
using AccountingUi.FrmMainPartials.Dashboard;



namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
    }
}
