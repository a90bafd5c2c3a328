using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public partial class UCCustGroup : IHasContext
    {
        // _Enable ؛ آیا جستجو بر اساس گروه مشتریان هست یا خیر؟
        // اگر حمل و نقل به عنوا مثال هیچ مشتری نداشته باشد
        // و کاربر گروه عادی را انتخاب کرده باشد
        // نرم افزار تصمیم گیری می کند که
        // آیا مشتریان را فیلتر کند یا خیر؟
        private bool _Enable;

        public UCCustGroup()
        {
            InitializeComponent();
            UCCustGroup1.MainPanel.Controls.Add(PanelDescriptionMai);
            PanelDescriptionMai.Top = 0;
        }

        ///<Summary>
        ///آیا جستجو بر اساس گروه مشتریان هست یا خیر؟
        ///اگر حمل و نقل به عنوا مثال هیچ مشتری نداشته باشد ،و کاربر گروه عادی را انتخاب کرده باشد
        ///نرم افزار تصمیم گیری می کند که، آیا مشتریان را فیلتر کند یا خیر؟
        ///</Summary>
        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                // The assigned value is ignored; the flag follows UCCustGroup1.Expand, so callers
                // assign Enable to itself to refresh the header.
                _Enable = UCCustGroup1.Expand;
                if (_Enable)
                    UCCustGroup1.HeaderText2 = "اشخاص گروه '" + CMBGroup.Text + "'";
                else
                    UCCustGroup1.HeaderText2 = "غیر فعال";
            }
        }

        public void UCCustGroup1_OnExpand() => Enable = Enable;

        public void UCCustGroup1_OnCollapse() => Enable = Enable;

        public void UCCustGroup1_Resized(object sender, EventArgs e) => Size = UCCustGroup1.Size;

        private void CMDSearch_SelectedIndexChanged(object sender, EventArgs e) => Enable = Enable;

        private void TXTDescription_TextChanged(object sender, EventArgs e) => Enable = Enable;

        public void UCDescription_Load(object sender, EventArgs e) => Size = UCCustGroup1.Size;

        /// <summary>
        /// این متد قرار است دیتاسورس این کنترل را از بانک اطلاعاتی بارگذاری کند
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> LoadDataAsync(CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Without a context there is nothing to query, so the load quietly returns an
                // empty result.
                if (string.IsNullOrEmpty(ContextGuid))
                {
                    return ret;
                }

                // Polls every 100 ms until the window handle exists, because BeginInvoke below
                // needs a handle; it stops early on disposal or cancellation.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                }
                while (!IsHandleCreated);

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                var lst = await CusGroupBusiness.GetAllAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, true, true);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // Runs on a pool thread through Task.Run, so the binding source is changed on the
                // UI thread.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // Setting the DataSource can raise CurrentChanged, which starts its own
                        // count refresh as well as the one below.
                        CoustomersgroupBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(lst, token);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // This may run before the queued data-source update and count the previous
                // SelectedGuid; that count is then not shown, as the selection has changed.
                await RefreshLablesAsync(token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public async Task RefreshLablesAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // The count is fetched before the handle wait because it needs no UI; the label is
                // set later on the UI thread.
                var guid = SelectedGuid;
                var count = await CusGroupBusiness.CountInGroupActiveAsync(ContextGuid, guid);
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested || guid != SelectedGuid)
                        {
                            return;
                        }

                        LBLCount.Text = string.Format("تعداد اشخاص در گروه:{0}", count);
                        // Refreshes the header with the group now shown in the combo.
                        Enable = Enable;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// کد گروهی که انتخاب کاربر را در کنترل می دهد
        /// </summary>
        public Guid GroupGuid
        {
            get
            {
                // SelectedValue is cast straight to Guid; ValueMember is "Guid", so it holds the
                // group's Guid once bound.
                if (Enable && Visible && CMBGroup.SelectedValue != null)
                {
                    return (Guid)CMBGroup.SelectedValue;
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        ///نام گروه
        ///</summary>
        public string CustGroupName
        {
            get
            {
                if (Enable && Visible)
                {
                    return CMBGroup.Text;
                }
                else
                {
                    return "";
                }
            }
        }

        private string _contextGuid;

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                // Each assignment starts a new load that is cancelled after 60 seconds; earlier
                // loads are not cancelled.
                CancellationToken token = new CancellationTokenSource(60000).Token;
                _ = Task.Run(() => LoadDataAsync(token));
            }
        }

        private async void CoustomersgroupBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty list gives a null Current, which maps to Guid.Empty.
                SelectedGuid = ((CusGroupBusiness)CoustomersgroupBindingSource.Current)?.Guid ?? Guid.Empty;
                await RefreshLablesAsync(new CancellationTokenSource(60000).Token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Guid SelectedGuid { get; private set; }
    }
}
