using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        private async Task FrmFactorDetail_Load()
        {
            try
            {
                FrmFactorDetail sender2 = this;
                DepotBusiness depotinfo = _str?.DepotInfo;
                DepotBusiness depotBusiness = depotinfo ?? (DepotBusiness)sender2.DepotBindingSource.Current;
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(sender2.ContextGuid);
                if (cashier == null)
                {
                    throw new NullReferenceException("cashier is null!!");
                }

                await cashier.GetUserAsync();
                if (depotBusiness == null && (cashier.DepotGuid ?? Guid.Empty) != Guid.Empty)
                {
                    depotBusiness = await DepotBusiness.GetAsync(sender2.ContextGuid, cashier.DepotGuid.Value);
                }
                IEnumerable<DepotBusiness> lstDepot = await DepotBusiness.GetAllAsync(sender2.ContextGuid,
                                                                                        EnSystem.Admin, null);
                sender2.DepotBindingSource.DataSource = lstDepot?.Where(p => p.Status).ToSortableBindingList();
                if (depotBusiness != null)
                {
                    sender2.CMBAnbar.SelectedValue = depotBusiness.Guid;
                }

                if (_str?.DepotInfo != null && !_str.DepotInfo.Status)
                {
                    sender2.DepotBindingSource.DataSource = null;
                    List<DepotBusiness> depots = new List<DepotBusiness>();
                    DepotBusiness item = new DepotBusiness(sender2.ContextGuid)
                    {
                        Name = Utilities.GetTranslate("<حذف شده>"),
                        Guid = await _str.GetDepotGuidAsync(),
                        Status = true
                    };
                    depots.Add(item);
                    depots.AddRange(lstDepot);
                    sender2.DepotBindingSource.DataSource = depots?.Where(p => p.Status);
                    if (depotBusiness != null)
                    {
                        sender2.CMBAnbar.SelectedValue = depotBusiness.Guid;
                    }

                    sender2.CMBAnbar.SelectedValue = await _str.GetDepotGuidAsync();
                    sender2.CMBAnbar.Enabled = sender2.CMBAnbar.Enabled && (lstDepot?.Any(p => p.Guid == _str.Guid) ?? false);
                }
                
                var vars = new
                {
                    depGuid = Guid.Empty
                };
                if (_str != null)
                {
                    vars = new
                    {
                        depGuid = await _str.GetDepotGuidAsync()
                    };
                }
                if (vars.depGuid != Guid.Empty)
                {
                    if (lstDepot?.Any((p) => p.Guid == vars.depGuid) ?? false)
                    {
                        sender2.CMBAnbar.SelectedValue = vars.depGuid;
                    }
                    else
                    {
                        sender2.DepotBindingSource.DataSource = null;
                        List<DepotBusiness> depot = new List<DepotBusiness>
                        {
                            new DepotBusiness(sender2.ContextGuid)
                            {
                                Name = Utilities.GetTranslate("<عدم دسترسی>"),
                                Guid = Guid.Empty,
                                Status = true
                            }
                        };
                        depot.AddRange(lstDepot);
                        sender2.DepotBindingSource.DataSource = depot?.Where(p => p.Status);
                        if (depotBusiness != null)
                        {
                            sender2.CMBAnbar.SelectedValue = depotBusiness.Guid;
                        }

                        sender2.CMBAnbar.SelectedValue = Guid.Empty;
                        sender2.CMBAnbar.Enabled = false;
                    }
                }
                else
                {
                    sender2.DepotBindingSource.DataSource = null;
                    List<DepotBusiness> depots2 = new List<DepotBusiness>
                    {
                        new DepotBusiness(sender2.ContextGuid)
                        {
                            Name = Utilities.GetTranslate("<فاقدانبار پیشفرض>"),
                            Guid = Guid.Empty,
                            Status = true
                        }
                    };
                    depots2.AddRange(lstDepot);
                    sender2.DepotBindingSource.DataSource = depots2?.Where(p => p.Status);
                    if (depotBusiness != null)
                    {
                        sender2.CMBAnbar.SelectedValue = depotBusiness.Guid;
                    }

                    sender2.CMBAnbar.SelectedValue = Guid.Empty;
                }

                if (sender2.DepotBindingSource.Count == 1)
                {
                    sender2.CMBAnbar.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CMBVahed_SelectedIndexChanged(bool reLoadVahed, CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (_str == null)
                {
                    throw new NullReferenceException("_str is null!!");
                }

                bool flag = (CMBVahed.Visible = await _str.GetIsMultivahedAsync());
                if (flag && reLoadVahed)
                {
                    if (_str == null)
                    {
                        throw new NullReferenceException("str is null!!");
                    }

                    BindingSource bindingSource = displayMultiVahedBindingSource;
                    bindingSource.DataSource = (await _str.LstMultiVahedAsync(EnSystem.None))
                                                                     .ToSortableBindingList(token);
                    if ((_str?.VGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        CMBVahed.SelectedValue = _str.VGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void UpdatePrice(object sender, EventArgs e)
        {
            try
            {
                if (CMBPrice.Focused)
                {
                    await _str.SetPriceStringAsync(system, CurrentPrice?.PriceString ?? "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
	}
}
