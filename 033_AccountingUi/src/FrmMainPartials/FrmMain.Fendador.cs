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
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.BusinessLayer.Models;
using Serilog;
using Serilog.Enrichers;
using Stimulsoft.Report;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : FormCustom.AccountingBaseForm, IMasterBaseForm
    {
    }
}
