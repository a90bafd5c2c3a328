using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AccountingDal.Fendador;
using AccountingUi.EntitiesForDisplay;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using JALLEDEX;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Payamak_Hesabdari;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.BusinessLayer.Models;
using Serilog;
using Serilog.Enrichers;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.Win.DotNetBar.Ribbon;
using Stimulsoft.Controls.Win.DotNetBar.WinForms;
using Stimulsoft.Report;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using Telerik.WinControls.UI;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : FormCustom.AccountingBaseForm, IMasterBaseForm
    {
    }
}
