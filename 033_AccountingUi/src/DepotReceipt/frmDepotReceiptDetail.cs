/*
 * Edits one depot receipt line held in Current: the product (found by code, barcode or a search
 * dialog), its depot, a quantity in the product's own unit or in a second unit, and a free-text
 * description. The constructor starts SetDataAsync on the thread pool, and that method starts
 * LoadDepotAsync, RefreshAmountAsync, LoadUnitsAsync and RefreshUnitAsync. Each of these loads its
 * data off the UI thread, polls until the window handle exists, then applies its control updates
 * through BeginInvoke after rechecking IsDisposed and its token. Text and selection events write
 * edits back into Current and restart the matching refresh, cancelling the previous run through
 * one of three CancellationTokenSource fields that Dispose cancels. btnOk validates Current and
 * closes with DialogResult.OK only when there are no errors and either no warnings or the warning
 * dialog returns Ignore.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Assistance;
using AccountingUi.Products.Product;
using AccountingUi.Products.Variation;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using static EntityCache.Business.OrderDetailBusiness;
using AccountingUi.Desc;
using clsProductAttribute = AccountingUi.Products.Variation.clsProductAttribute;
using EntityCache.Business.Products;
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

#endregion

namespace AccountingUi.DepotReceipt
{
    /// <summary>
    /// جزییات رسید ها
    /// </summary>
    public class frmDepotReceiptDetail:AccountingBaseForm
    {

        #region Props

        /// <summary>
        /// Combines the form's own flag with the base flag. The own flag is set at the very start
        /// of Dispose, so background callbacks that check this property stop as soon as disposal
        /// begins, not only after base.Dispose has run.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;


        /// <summary>
        /// کالا ها
        /// </summary>
        public DepotReceiptDetailBusiness Current { get; private set; }
        #endregion

        #region CTOR

        /// <summary>
        /// A null line throws before any control exists. Any other failure while building the form
        /// is only logged, so the caller still gets a form object.
        /// </summary>
        public frmDepotReceiptDetail(string contextGuid, DepotReceiptDetailBusiness str):base(contextGuid)
        {
            if (str == null) throw new ArgumentNullException(nameof(str));
            try
            {
                this.InitializeComponent();
                Current = str;
                // The designer leaves ContextGuid null on the description box, so it must be
                // copied from the form's context here.
                txtDescription.ContextGuid = contextGuid;
                // Not awaited: the constructor returns at once and SetDataAsync waits for the
                // handle itself. The default token passed down means these first loads stop only
                // through IsDisposed.
                Task.Run(async () => await SetDataAsync());
                
            }
        
            catch (Exception ex)
            {
                Log.Error(ex, "");
                
            }
        }
        #endregion


        #region Methods
        
        
        /// <summary>
        /// Runs from FormClosed and again from the framework's own disposal. The _isDisposed guard
        /// turns every call after the first into a no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        
            try
            {
                #region SAFE_GUARD
                if (_isDisposed) return;

                // The flag is set before anything is released, so a BeginInvoke callback that is
                // still queued sees IsDisposed and returns without touching controls.
                _isDisposed = true;
                #endregion
                
                // Each pending refresh is cancelled before its source is disposed. The field is
                // then nulled so a later handler's ?.Cancel() skips it instead of touching a
                // disposed source.
                _prdCodeToken?.Cancel();
                _prdCodeToken?.Dispose();
                _prdCodeToken = null;
                _refreshAmountToken?.Cancel();
                _refreshAmountToken?.Dispose();
                _refreshAmountToken = null;
                _refreshUnitToken?.Cancel();
                _refreshUnitToken?.Dispose();
                _refreshUnitToken = null;
                
                // components owns the two binding sources and the description box created in
                // InitializeComponent.
                components?.Dispose();
                base.Dispose(disposing);
            }
        
            catch (Exception ex)
            {
                Log.Error(ex, "");
                
            }
            
        }


      
    
        /// <summary>
        /// نمایش اطلاعات
        /// </summary>
        private async Task SetDataAsync(CancellationToken token = new CancellationToken())
        {
          
            try
            {
                // The setting is read before anything is posted to the UI thread, because the
                // callback below needs it to decide whether the product picture is shown.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // The four loaders run independently and may finish in any order. Each one waits
                // for the handle and posts its own UI update, so none relies on another having
                // finished.
                _ = Task.Run(()=>LoadDepotAsync(token));
                _ = Task.Run(()=>RefreshAmountAsync(token));
                _ = Task.Run(()=>LoadUnitsAsync(token));
                _ = Task.Run(()=>RefreshUnitAsync(token));
                // BeginInvoke needs a window handle, so this polls every 100 ms. The loop also
                // ends if the form is disposed or the token is cancelled before the handle
                // appears.
                while(!IsHandleCreated&& !IsDisposed && !token.IsCancellationRequested )
                    await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    // Checked again inside the callback because the form can close between posting
                    // and running.
                    if(IsDisposed||token.IsCancellationRequested) return;
                    try
                    {
                      
                                 
                        // The title depends on whether the line is being edited or added.
                        Text = Current.ChangeStatus == EntityChangeSt.Edited ? PacketParser.Utilities.GetTranslate("ویرایش کالا") : PacketParser.Utilities.GetTranslate("افزودن کالا");
                                
                        txtIdProduct.Text = Current.ProductCode;
                        txtProductName.Text = Current.ProductName;
                        PIC.Visible = setting.Factors.PicMojodi;
                                
                        txtDescription.Text = Current.Description;
                                
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
          
            catch (Exception ex)
            {
                Log.Error(ex, "");
                
            }
        }

        private async Task LoadDepotAsync(CancellationToken token)
        {
            try
            {
               
                // Without a current cashier this throws. The catch below only logs it, so the
                // depot list stays unbound.
                var cashier = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)) ?? throw new NullReferenceException("cashier is null!!");
                await cashier.GetUserAsync(token); 
                DepotBusiness? defaultCashierDepot = null;
                // The cashier's depot becomes a fallback default only when the Guid is present and
                // not empty.
                if (cashier.DepotGuid is not null and not 
                    null && cashier.DepotGuid.Value != Guid.Empty)
                    defaultCashierDepot =
                        await DepotBusiness.GetAsync(ContextGuid, cashier.DepotGuid.Value);
                // Loaded off the UI thread. Only entries with Status true are shown later.
                var depots = await DepotBusiness.GetAllAsync(ContextGuid,system);
                 
                 
                
                while(!IsHandleCreated&& !IsDisposed && !token.IsCancellationRequested )
                    await Task.Delay(100);
                
                if(IsDisposed||token.IsCancellationRequested) return;
                BeginInvoke(new Action(()=>
                {
                    if(IsDisposed||token.IsCancellationRequested) return;
                    try
                    {
                       
                        
                        // Picks the depot to preselect in order: the line's own depot info, else
                        // the item already current in the binding source, else the cashier's
                        // default depot.
                        var depGuid = Guid.Empty;
                        var dep = Current?.DepotInfo;
                        dep ??=  (DepotBusiness)DepotBindingSource.Current;
                        dep ??= defaultCashierDepot;
                        // Only active depots are bound. Setting SelectedValue raises
                        // cmbDepot_SelectedIndexChanged, which does not write to Current because
                        // the combo is not focused; it only restarts the stock refresh.
                        DepotBindingSource.DataSource = depots?.Where(p=>p.Status).ToSortableBindingList();
                        if(dep != null)
                            cmbDepot.SelectedValue = dep.Guid;
                        // When the line's depot is inactive, it would be filtered out. A
                        // placeholder carrying the line's DepotGuid with Status true is put first
                        // so the combo can still show it; selection ends on Current.DepotGuid.
                        if (Current?.DepotInfo != null && !Current.DepotInfo.Status)
                        {
                            DepotBindingSource.DataSource = null;
                            var l=new List<DepotBusiness>
                            {
                                new DepotBusiness(ContextGuid)
                                {
                                    Name = PacketParser.Utilities.GetTranslate("<حذف شده>"),
                                    Guid = Current.DepotGuid,
                                    Status=true
                                }
                            };
                            l.AddRange(depots);
                            DepotBindingSource.DataSource = l?.Where(p=>p.Status);
                            if(dep != null)
                                cmbDepot.SelectedValue = dep.Guid;
                            cmbDepot.SelectedValue = Current.DepotGuid;
                            // The combo stays usable only if the loaded depots contain the line's
                            // depot Guid.
                            cmbDepot.Enabled = cmbDepot.Enabled && depots?.Any(p => p.Guid == Current.DepotGuid)==true;
                        }

                        if (Current != null)
                        {
                            depGuid = Current.DepotGuid;
                        }

                        // Three outcomes follow. A known depot Guid is simply selected. An unknown
                        // Guid gets a placeholder entry with Guid.Empty, which is selected and the
                        // combo locked. Guid.Empty gets a placeholder with Guid.Empty, which is
                        // selected and the combo left enabled.
                        if (depGuid != Guid.Empty)
                        {
                            if (depots?.Any(p=>p.Guid==depGuid)==true)
                            {
                                cmbDepot.SelectedValue = depGuid;
                            }
                            else
                            {
                                DepotBindingSource.DataSource = null;
                                var l=new List<DepotBusiness>
                                {
                                    new DepotBusiness(ContextGuid)
                                    {
                                        // The placeholder uses Guid.Empty rather than the line's
                                        // Guid, so the line's stored depot value is not exposed
                                        // through the combo.
                                        Name = PacketParser.Utilities.GetTranslate("<عدم دسترسی>"),
                                        Guid = Guid.Empty,
                                        Status=true
                                    }
                                };
                                l.AddRange(depots);
                                DepotBindingSource.DataSource = l?.Where(p=>p.Status);
                                if (dep != null)
                                {
                                    cmbDepot.SelectedValue = dep.Guid;
                                }
                                cmbDepot.SelectedValue = Guid.Empty;
                                cmbDepot.Enabled = false;
                            }
                        
                        }
                        else
                        {
                            // This branch is reached when the line has no depot yet. The
                            // Guid.Empty placeholder becomes the selection; the earlier dep choice
                            // is overwritten by the next SelectedValue assignment.
                            DepotBindingSource.DataSource = null;
                            var l=new List<DepotBusiness>
                            {
                                new DepotBusiness(ContextGuid)
                                {
                                    Name = PacketParser.Utilities.GetTranslate("<فاقدانبار پیشفرض>"),
                                    Guid = Guid.Empty,
                                    Status=true
                                }
                            };
                            l.AddRange(depots);
                            DepotBindingSource.DataSource = l?.Where(p=>p.Status);
                            if (dep != null)
                            {
                                cmbDepot.SelectedValue = dep.Guid;
                            }
                            cmbDepot.SelectedValue = Guid.Empty;
                        }
                   
                        
                        
                        // With one entry there is nothing to choose. For example, a known depot
                        // and one active depot give Count 1 and a locked combo. In a placeholder
                        // branch, Count 1 means no active depot at all.
                        if (DepotBindingSource.Count == 1)
                            cmbDepot.Enabled =false;
                                
                        
                    
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                   
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Shows the stock of Current's product in Current.DepotGuid. This method is restarted by
        /// depot and product changes, each time with a fresh token.
        /// </summary>
        private async Task RefreshAmountAsync(CancellationToken token)
        {
            try
            {
                 if(IsDisposed||token.IsCancellationRequested) return;
                 if (Current == null)
                 {
                     return;
                 }
                 
                 UserAccBusiness user=null;
                 var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                 // The user is read here, on the background thread, so the stock-visibility check
                 // in the callback needs no further await.
                 user=await cashier.GetUserAsync();
                 
                await Current.GetPrdInfoAsync(system,token);
  
                // Stock is looked up for the product and depot pair. A null result is treated as
                // zero below.
                var prdRelation = await PrdAnbarRelationBusiness.GetAsync(ContextGuid,system, Current.ProductGuid, Current.DepotGuid,token);
                 
                // Polls every 300 ms until the handle exists, the form is disposed or the token is
                // cancelled.
                while(!IsHandleCreated&& !IsDisposed && !token.IsCancellationRequested )
                    await Task.Delay(300);
                
                if(IsDisposed||token.IsCancellationRequested) return;
                BeginInvoke(new Action(()=>
                {
                    
       
                    try
                    {
                       
        
                   
                        if(IsDisposed||token.IsCancellationRequested) return;
                        // Users whose access denies seeing stock get "---" instead of a number. A
                        // null user fails the pattern, so stock is shown.
                        if (user is {UserAccess.Product.Product_SeeMojoodi:false})
                        {
                            if(IsDisposed||token.IsCancellationRequested) return;
                            lblAmount.Text = "---";
                            return;
                        }
                        
                        if(IsDisposed||token.IsCancellationRequested) return;
                    
                    
                        // A zero or missing stock record shows "0" in goldenrod and returns. The
                        // red branch below is therefore reached only for negative amounts, for
                        // example -3, and positive amounts such as 5 are green.
                        if ((prdRelation?.Amount ?? 0)==0)
                        {
                            lblAmount.ForeColor = System.Drawing.Color.Goldenrod;
                            lblAmount.Text = "0";
                            return;
                        }
                        else if ((prdRelation?.Amount??0)<=0)
                        {
                            lblAmount.ForeColor = Color.Red;
                        }
                        else
                        {
                            lblAmount.ForeColor = Color.Green;
                        }
                    
                      
                        // prdRelation cannot be null here, because a null record takes the zero
                        // path above. The amount is formatted by NumberManager.AdadToHoroof and
                        // followed by the product's unit.
                        lblAmount.Text = $"{PacketParser.Assistance.NumberManager.AdadToHoroof(prdRelation.Amount)} {Current?.ProductVahed}";
                    
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                    
                }));
            }
           
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
            
        }

        /// <summary>
        /// Syncs the quantity boxes and the unit label with Current after quantity or unit edits.
        /// The multi-unit flag and the conversion factor are fetched before the handle wait.
        /// </summary>
        private async Task RefreshUnitAsync(CancellationToken token)
        {
      
            try
            {
                var isMultiUnit = await Current.GetIsMultiUnitAsync(token);
                var v2Zarib=await Current.GetV2ZaribAsync(token);
                
                while(!IsHandleCreated&& !IsDisposed && !token.IsCancellationRequested )
                    await Task.Delay(300);
               
                if(IsDisposed||token.IsCancellationRequested) return;
                BeginInvoke(new Action(()=>
                {
                    try
                    {
      
                        // The unit combo is shown only for multi-unit products.
                        cmbUnit.Visible = isMultiUnit;
                        if (isMultiUnit)
                        {
                            // When a second-unit quantity exists, txtQuantity shows the amount in
                            // the chosen unit and txtQuantity2 the amount in the product's own
                            // unit, the unit shown in lblUnit2. Focused boxes are skipped so text
                            // the user is typing is not replaced mid-edit.
                            if (!string.IsNullOrEmpty(Current.Quantity2String))
                            {
                                if(!txtQuantity.Focused)
                                    txtQuantity.Text = Current.Quantity2String;
                                if(!txtQuantity2.Focused)
                                    txtQuantity2.Text = Current.QuantityString;
                            }
                            else
                            {
                                if(!txtQuantity.Focused)
                                    txtQuantity.Text = Current.QuantityString;
                            }
                            lblUnit2.Text = Current.ProductVahed;

                            // The equivalence line is built only when a second unit is set. It
                            // joins Unit2, the factor formatted by Utilities.ToString with 3, and
                            // the product's unit, then passes the whole sentence to GetTranslate.
                            if(Current?.V2Guid !=null && Current.V2Guid!=Guid.Empty)
                                lblQt2.Text =PacketParser.Utilities.GetTranslate( "هر " + Current.Unit2 + " معادل " + PacketParser.Utilities.ToString(v2Zarib, 3)+" "+Current.ProductVahed);

                        }
                        else
                        {
                           
                            if(!txtQuantity.Focused)
                                txtQuantity.Text = Current.QuantityString;
                            
                            // For single-unit products the second box is cleared even if it has
                            // focus.
                            txtQuantity2.Text = "";
                        }


                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                    
                   
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Fills the unit combo for multi-unit products. For single-unit products it returns early
        /// and leaves MultiUnitBindingSource as it was.
        /// </summary>
        private async Task LoadUnitsAsync(CancellationToken token=new CancellationToken())
        {
            try
            {
                var isMultiUnit = await Current.GetIsMultiUnitAsync(token);
                if(IsDisposed||token.IsCancellationRequested|| !isMultiUnit)return;
                var list = await Current.GetMultiUnitListAsync(system, token);
                
                while(!IsHandleCreated&& !IsDisposed && !token.IsCancellationRequested )
                    await Task.Delay(100);
               
                if(IsDisposed||token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    if(IsDisposed||token.IsCancellationRequested) return;
                    try
                    {
                        
                        // Replacing DataSource moves the binding source to the first unit and
                        // raises CurrentChanged. Re-selecting Current.V2Guid afterwards makes the
                        // line's saved unit current again.
                        MultiUnitBindingSource.DataSource = list.ToSortableBindingList(token);
                        if(Current?.V2Guid != null && Current.V2Guid!=Guid.Empty)
                            cmbUnit.SelectedValue = Current.V2Guid.Value;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                }));
            }

            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        

        /// <summary>
        /// اعمال ایتم انتخاب شده 
        /// </summary>
        /// <param name="code"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task SetProductAsync(string code, CancellationToken token) {
            // Resolves the typed code into Current. The product fields on the form are refreshed
            // only if this lookup was not cancelled by a newer keystroke.
            try {
                await Current.SetProductCodeAsync(code, system, token);
                if(!token.IsCancellationRequested && !IsDisposed)
                    await AfterSelectAsync(token);
            } catch(Exception ex) {
                Log.Error(ex,"");
            }
        }
        
        /// <summary>
        /// Reloads the product's info and default picture off the UI thread, restarts the stock and
        /// unit loaders, then fills the product fields. It is shared by code entry and the search
        /// dialog.
        /// </summary>
        private async Task AfterSelectAsync(CancellationToken token) {
            try {
                Image prdImage=null;
                var prd=await Current.GetPrdInfoAsync(system,token);
                if(prd!=null)
                    prdImage=await FileInfoCreator.LoadProductDefaultPictureAsync(prd,token);
                // The restarted loaders reuse this token, so a newer keystroke in the code box
                // cancels them too.
                _ = Task.Run(() => RefreshAmountAsync(token));
                _ = Task.Run(() => LoadUnitsAsync(token));

                var isMultiUnit=await Current.GetIsMultiUnitAsync(token);

                var v2Zarib=await Current.GetV2ZaribAsync(token);
                
                if(token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() => {
                    if(token.IsCancellationRequested || IsDisposed) return;
                     try{
                        // The picture is cleared first, so when the product info is missing the
                        // previous product's picture does not remain.
                        PIC.Image=null;
                        txtQuantity.Text = Current.QuantityString;
                        txtServicePrdDescription.Text = Current.ProductDescription;
                        txtProductName.Text = Current.ProductName;
                        // Guid.Empty means no product matched the code. In that case only the unit
                        // combo is hidden, and the text fields keep the values just written.
                        if (Current.ProductGuid != Guid.Empty) {
                            if(IsDisposed || token.IsCancellationRequested) return;
                            if(prd!=null){
                                PIC.Image=prdImage;
                                if (!string.IsNullOrEmpty(Current?.ProductName)) {
                                    // The code box is rewritten only if it is unfocused or its
                                    // normalized text differs from the resolved code. A rewrite
                                    // while focused raises TextChanged, which starts another
                                    // lookup with the resolved code.
                                    if(!txtIdProduct.Focused || PacketParser.Text.FixString(txtIdProduct.Text) != Current.ProductCode)
                                        txtIdProduct.Text = Current.ProductCode;
                                }
                                cmbUnit.Visible = isMultiUnit;
                                // Unlike RefreshUnitAsync, this path ignores focus and always
                                // overwrites both quantity boxes.
                                if (isMultiUnit) {
                                    if (!string.IsNullOrEmpty(Current.Quantity2String)) {
                                        txtQuantity.Text = Current.Quantity2String;
                                    } else {
                                        txtQuantity.Text = Current.QuantityString;
                                    }

                                    txtQuantity2.Text = Current.QuantityString;
                                    lblUnit2.Text = Current.ProductVahed;
                                    if(Current?.V2Guid !=null && Current.V2Guid!=Guid.Empty)
                                        lblQt2.Text =PacketParser.Utilities.GetTranslate( "هر " + Current.Unit2 + " معادل " + PacketParser.Utilities.ToString(v2Zarib, 3)+" "+Current.ProductVahed);
                                } else {
                                    txtQuantity.Text = Current.QuantityString;
                                    txtQuantity2.Text = "";
                                }
                            }
                        } else {
                            cmbUnit.Visible = false;
                        }
                    } catch(Exception ex) {
                        Log.Error(ex,"");
                    }
                }));

            } catch(Exception ex) {
                Log.Error(ex,"");
            }
        }

        
        /// <summary>
        /// انتخاب ایتم جدید
        /// </summary>
        /// <param name="token"></param>
        private async Task SelectProductOrServiceAsync(CancellationToken token = new CancellationToken()) {
            try {
                ProductBusiness? prd=null;
      
                // The product picker opens with the current quantity text and is limited to
                // product items.
                var temp= await FrmProductMain.ShowFormAsync(ContextGuid,this,true,false, txtQuantity.Text, false,
                    EnItemType.Products);
            
                // ContinueWith yields a Task of a Task, so the await finishes once
                // AfterSelectAsync has started, not when it completes.
                if(temp!=null)
                await Current.SetProductGuidAsync(temp.Guid, system, token).ContinueWith(p =>
                    AfterSelectAsync(token));
                else
                {
                    prd = await ProductBusiness.GetAsync(ContextGuid,((ProductMicroBusiness)temp)!.Guid,token);
                }
                
                if (prd != null)
                {
                    // The first attribute chosen in the dialog replaces the product via its
                    // AttributeGuid. Its description, if any, is appended to the line's
                    // description.
                    var result =await clsProductAttribute.ShowAttributesAsync(ContextGuid, prd.Guid,Current.DepotGuid,this);
                    if (result is {Count: > 0})
                    {
                        if(!string.IsNullOrEmpty(result.First().Description))
                        Current.Description+=result.First().Description;
                        await Current.SetProductGuidAsync(result.First().AttributeGuid, system, token);
                    }
                   
                }
                
                // Focus moves to the quantity box when it can take input; otherwise a Tab moves to
                // the next control.
                if(txtQuantity.Enabled && txtQuantity.Visible)
                    txtQuantity.Focus();
                else SendKeys.Send("{Tab}");
                
            } catch(Exception ex) {
                Log.Error(ex,"");
            }

        }
        

        /// <summary>
        /// رویداد ورود به تکست باکس برای تغییر رنگ پس زمینه
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIdProduct_Enter(object sender, EventArgs e) {
            // Shared Enter handler for the code, both quantity and description boxes. Any sender
            // that is not a TextBox is ignored.
            try {
                var txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
           
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        
        /// <summary>
        /// رویداد خروج از تکست باکس برای بازگرداندن رنگ پس زمینه و اصلاح ممیز مقدار
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIdProduct_Leave(object sender, EventArgs e) {
            // Shared Leave handler. On the quantity boxes it turns '.' into '/', for example "2.5"
            // becomes "2/5". The resulting TextChanged does nothing because the box is no longer
            // focused, so Current is not updated by this rewrite.
            try {
                var txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = System.Drawing.Color.White;
                if (txt.Name == txtQuantity.Name && !string.IsNullOrEmpty(txtQuantity.Text))
                    txtQuantity.Text = txtQuantity.Text.Replace(".", "/");
                else if (txt.Name == txtQuantity2.Name && !string.IsNullOrEmpty(txtQuantity2.Text))
                    txtQuantity2.Text = txtQuantity2.Text.Replace(".", "/");
            } catch(Exception ex) {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Shared KeyDown handler for the code box, the depot combo and both quantity boxes.
        /// </summary>
        private void txtIdProduct_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (txtQuantity.Focused) {
                    if (e.KeyCode == Keys.Home || e.KeyCode == Keys.End ||
                        e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.RShiftKey ||
                        e.KeyCode == Keys.LShiftKey) e.Handled = false;

                    // Enter in a non-empty quantity box tabs onward. An empty box falls through to
                    // the Enter handling below, which also sends Tab.
                    if (e.KeyCode == Keys.Return)
                        if (!string.IsNullOrEmpty(txtQuantity.Text)) {
                            SendKeys.Send("{Tab}");
                            return;
                        }
                    // Once the main quantity contains a '.' or '/', further period keys are
                    // suppressed, so "1/2" cannot become "1/2/".
                    if (txtQuantity.Text.Replace(".", "/").Contains("/")) {
                        if (e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal) e.SuppressKeyPress = true;
                    }
                }

                // Enter walks the fields in order: code box, then depot combo, then main quantity.
                // Any other control gets a Tab.
                if (e.KeyCode != Keys.Return) return;
                if (txtIdProduct.Focused)
                    cmbDepot.Focus();
                else if (cmbDepot.Focused)
                    txtQuantity.Focus();
                else
                    SendKeys.Send("{Tab}");
            } catch(Exception ex) {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Disposing at once sets IsDisposed, so queued background callbacks stop touching controls
        /// after close.
        /// </summary>
        private void frmDepotReceiptDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Escape and F5 are routed to the cancel and OK buttons.
        /// </summary>
        private void frmDepotReceiptDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                }
            } catch(Exception ex) {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Closes without saving anything. Edits already written into Current by the change
        /// handlers are not undone here.
        /// </summary>
        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try {
                DialogResult = DialogResult.Cancel;
                Close();
            } catch(Exception ex) {
                Log.Error(ex, "");
            }

        }

        #region Text1Changed

        /// <summary>
        /// Normalizes the code before the focus check. Programmatic changes to the box, made while
        /// it is unfocused, start no lookup.
        /// </summary>
        private void txtIdProduct_TextChanged(object sender, EventArgs e) {
            try {
                var txtCodeText = PacketParser.Text.FixString(txtIdProduct.Text);
                if (!txtIdProduct.Focused) return;

                
                // Each keystroke cancels the previous lookup and starts a new one with a 60-second
                // timeout (1000*60 ms), so only the latest code reaches AfterSelectAsync.
                _prdCodeToken?.Cancel();
                _prdCodeToken =new CancellationTokenSource(1000*60);
                var token = _prdCodeToken.Token;
                _ = Task.Run(()=>SetProductAsync(txtCodeText, token));  
            } catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region btnSearchTafsil_OnClick

        /// <summary>
        /// Exceptions thrown inside the search flow are caught and logged by
        /// SelectProductOrServiceAsync itself.
        /// </summary>
        private async void btnSearchTafsil_OnClick(object sender, EventArgs e) {
            await SelectProductOrServiceAsync();
        }

        #endregion

        #region btnOk_OnClick

        /// <summary>
        /// Copies the description into Current, validates it, and decides whether the dialog closes
        /// with OK.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e) {
            var res = new ReturnedSaveFuncInfo();
            try {
                Current.Description = txtDescription.Text;
                // Validation results and any exception are collected in one ReturnedSaveFuncInfo,
                // so a failure is shown like a validation error.
                res.AddReturnedValue(await Current.CheckValidationAsync(system));
            } catch(Exception ex) {
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            } finally {
                // With errors the form stays open. With warnings it closes only if the warning
                // dialog's result is Ignore. With neither it closes with OK.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else if (res.HasWarning) {
                    var f = new FrmShowErrorMessage( ContextGuid,res, PacketParser.Utilities.GetTranslate("هشدار"), 
                        MessageBoxButtons.OKCancel);
                    Utilities.CheckVisibility(this);
                     
                    f.Show(this);
                    if (await f.DialogResultTask.Task == DialogResult.Ignore) {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                } else {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        #endregion
        
        /// <summary>
        /// رخداد فشردن دکمه اینتر
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void txtIdProduct_KeyPress(object sender, KeyPressEventArgs e) {
            try {
                
                // Read without awaiting, so e.Handled below is set before the key is processed.
                var set = LocalSettingBusiness.GetSetting(ContextGuid);
                if (IsDisposed) return;
                // When product-code conversion is on, each typed character except Enter is passed
                // through Text.Negasht and FixString. If the result differs from the key, compared
                // case-insensitively and after normalization, the key is swallowed and the
                // converted text is sent instead.
                if (txtIdProduct.Focused && set.Products.PRDCode && e.KeyChar!='\r')
                {
                    var pid=PacketParser.Text.FixString(PacketParser.Text.Negasht(e.KeyChar));
                    if (string.IsNullOrEmpty(pid))
                    {
                        return;
                    }
                    if (pid.Trim() != "") {
                        if(pid.ToUpper() != e.KeyChar.ToString().ToUpper() && pid.Trim() !=PacketParser.Text.FixString(e.KeyChar.ToString()).Trim()){
                            e.Handled = true;
                            SendKeys.Send(pid);
                        }
                    }
                }

                // Enter first resolves the text as a product code when no product is set or the
                // code differs. If that still fails, it tries a barcode lookup and opens the
                // search dialog only when the barcode matches nothing.
                if (e.KeyChar == '\r' || e.KeyChar =='\n') {
                    
                    // Marked handled so the Enter character is not inserted into the box.
                    e.Handled = true;
                    if (Current.ProductGuid == Guid.Empty || PacketParser.Text.FixString(txtIdProduct.Text) != Current.ProductCode)
                    {
                        await Current.SetProductCodeAsync(txtIdProduct.Text, system,new CancellationToken());
                    }
                    if (Current.ProductGuid == Guid.Empty || PacketParser.Text.FixString(txtIdProduct.Text) != Current.ProductCode)
                    {
                        // The barcode's PrdGuid is used here only to decide whether the search
                        // dialog opens.
                        var guid=(await BarcodeBusiness.GetAsync(ContextGuid,PacketParser.Text.FixString(txtIdProduct.Text))
                        )?.PrdGuid ?? Guid.Empty;;
                        if (IsDisposed) return;
                     
                        if (guid == Guid.Empty)
                            await SelectProductOrServiceAsync();
                    }

                    if (txtQuantity.Enabled && txtQuantity.Visible)
                        txtQuantity.Focus();
                    else SendKeys.Send("{Tab}");
                }
            } catch(Exception ex) {
                Log.Error(ex, "");
            }
        }

        /// <summary> تغییر متن تکست باکس تعداد/مقدار </summary>
        private async void txtQuantity_TextChanged(object sender, EventArgs e) {
            // Reacts only to typing, and skips text ending in '/' or '.', so a half-typed decimal
            // such as "2/" is not parsed.
            try {
                if (!txtQuantity.Focused) return;
                if (txtQuantity.Text.EndsWith("/") || txtQuantity.Text.EndsWith(".")) return;
                // For multi-unit products the box holds the quantity in the chosen unit and is
                // parsed to decimal. Otherwise the raw text is stored as the quantity string.
                if (await Current.GetIsMultiUnitAsync()){
                    await Current.SetV2QtAsync(PacketParser.Utilities.ParseToDecimal(txtQuantity.Text));
                }else
                    await Current.SetQuantityStringAsync(system,txtQuantity.Text);
                ;
                // Restarts the unit refresh so the other box and the equivalence label follow the
                // new value. The previous refresh is cancelled, and the new one has a 60-second
                // timeout.
                _refreshUnitToken?.Cancel();
                _refreshUnitToken=new CancellationTokenSource(1000*60);
                var token=_refreshUnitToken.Token;
                _ = Task.Run(()=>RefreshUnitAsync(token));
     
 
            } catch(Exception ex) {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// تغییر متن تکست باکس تعداد/مقدار دوم
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void txtQuantity2_TextChanged(object sender, EventArgs e) {
            // The second box always holds the quantity in the product's own unit, so it is stored
            // as the quantity string for both product kinds.
            try {
                if (!txtQuantity2.Focused) return;
                if (txtQuantity2.Text.EndsWith("/") || txtQuantity2.Text.EndsWith(".")) return;
                await Current.SetQuantityStringAsync(system,txtQuantity2.Text);
                _refreshUnitToken?.Cancel();
                _refreshUnitToken=new CancellationTokenSource(1000*60);
                var token=_refreshUnitToken.Token;
                _ = Task.Run(()=>RefreshUnitAsync(token));
            } catch(Exception ex) {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// رویداد تغییر واحد کالا چند واحدی
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MultiUnitBindingSource_CurrentChanged(object sender, EventArgs e) {
            // Handles unit changes in cmbUnit and the rebinding done by LoadUnitsAsync.
            // Single-unit products are ignored.
            try {
                var currentVahed = (DisplayMultiVahed)MultiUnitBindingSource.Current;
                if (!await Current.GetIsMultiUnitAsync())
                    return;
             
                // Units are compared by name. Choosing the product's own unit hides the
                // second-quantity controls. A user change then stores the typed value as the plain
                // quantity and clears the second unit and its quantity.
                if (Current.ProductVahed == currentVahed.Name) {
                    lblQt2.Visible = false;
                    lblEqual.Visible = false;
                    lblUnit2.Visible = false;
                    txtQuantity2.Visible = false;
                    if (cmbUnit.Focused) {
                        await Current.SetQuantityAsync(system, PacketParser.Utilities.ParseToDecimal(txtQuantity.Text));
                        await Current.SetV2QtAsync(null);
                        await Current.SetV2GuidAsync(system, null);
                        _refreshUnitToken?.Cancel();
                        _refreshUnitToken=new CancellationTokenSource(1000*60);
                        var token=_refreshUnitToken.Token;
                        _ = Task.Run(()=>RefreshUnitAsync(token));
                    }
                } else {
                    lblQt2.Visible = true;
                    lblEqual.Visible = true;
                    lblUnit2.Visible = true;
                    txtQuantity2.Visible = true;
                    // The chosen unit's Guid is stored even when the change came from rebinding.
                    // Only a user change also re-reads the typed value as a quantity in that unit.
                    await Current.SetV2GuidAsync(system, (Guid?)cmbUnit.SelectedValue);
                    if (cmbUnit.Focused)
                    {
                        await Current.SetV2QtAsync(PacketParser.Utilities.ParseToDecimal(txtQuantity.Text));
                        _refreshUnitToken?.Cancel();
                        _refreshUnitToken = new CancellationTokenSource(1000*60);
                        var token = _refreshUnitToken.Token;
                        _ = Task.Run(() => RefreshUnitAsync(token));
                    }
                }
            } catch(Exception ex) {
                Log.Error(ex, "");
            }
        }



        /// <summary>
        /// A null SelectedValue, as happens while the depot list is rebound, is ignored.
        /// </summary>
        private async void cmbDepot_SelectedIndexChanged(object sender, EventArgs e)
        {
      
            try {
                if (cmbDepot.SelectedValue == null)
                {
                    return;
                }
                // Only a user selection writes the depot into Current. The stock refresh reads
                // Current.DepotGuid, so after a programmatic selection it still shows stock for
                // the line's stored depot.
                if (cmbDepot.Focused)
                    await Current.SetDepotGuidAsync((Guid)cmbDepot.SelectedValue);
                
                _refreshAmountToken?.Cancel();
                _refreshAmountToken=new CancellationTokenSource(1000*60);
                var token=_refreshAmountToken.Token;
                _ = Task.Run(()=>RefreshAmountAsync(token));
                
            
            } catch(Exception ex) {
                Log.Error(ex,"");
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the layout and wires events. The code box, quantity boxes and description share
        /// the Enter and Leave handlers, and the depot combo and quantity boxes share the code
        /// box's KeyDown handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDepotReceiptDetail));
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtIdProduct = new System.Windows.Forms.TextBox();
            this.btnSearchTafsil = new FormCustom.UC.UcButtons();
            this.label5 = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbDepot = new System.Windows.Forms.ComboBox();
            this.DepotBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblEqual = new System.Windows.Forms.Label();
            this.txtQuantity2 = new System.Windows.Forms.TextBox();
            this.cmbUnit = new System.Windows.Forms.ComboBox();
            this.MultiUnitBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtQuantity = new System.Windows.Forms.TextBox();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PIC = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtServicePrdDescription = new System.Windows.Forms.TextBox();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.txtDescription = new AccountingUi.Desc.DescriptionTextBox(this.components);
            this.lblQt2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DepotBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiUnitBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(784, 457);
            this.ucGroupBox1.TabIndex = 8;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 30;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(17, 7);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(754, 241);
            this.ucGroupBox2.TabIndex = 9;
            this.ucGroupBox2.Title = "[مشخصات کالا]";
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label1.Location = new System.Drawing.Point(700, 44);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Label1.Size = new System.Drawing.Size(53, 20);
            this.Label1.TabIndex = 34;
            this.Label1.Text = "[کد کالا:]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIdProduct
            // 
            this.txtIdProduct.CausesValidation = false;
            this.txtIdProduct.Location = new System.Drawing.Point(579, 41);
            this.txtIdProduct.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtIdProduct.Name = "txtIdProduct";
            this.txtIdProduct.Size = new System.Drawing.Size(117, 27);
            this.txtIdProduct.TabIndex = 0;
            this.txtIdProduct.TextChanged += new System.EventHandler(this.txtIdProduct_TextChanged);
            this.txtIdProduct.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtIdProduct.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            this.txtIdProduct.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIdProduct_KeyPress);
            this.txtIdProduct.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // btnSearchTafsil
            // 
            this.btnSearchTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearchTafsil.BackColor = System.Drawing.Color.Transparent;
            this.btnSearchTafsil.CornerType = FormCustom.UC.EnButtonCornerType.Flat;
            this.btnSearchTafsil.DisplayText = "...";
            this.btnSearchTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearchTafsil.IsShowMoreDetails = true;
            this.btnSearchTafsil.Location = new System.Drawing.Point(547, 41);
            this.btnSearchTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSearchTafsil.Name = "btnSearchTafsil";
            this.btnSearchTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSearchTafsil.Size = new System.Drawing.Size(29, 26);
            this.btnSearchTafsil.TabIndex = 9;
            this.btnSearchTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnSearchTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSearchTafsil_OnClick);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(504, 44);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label5.Size = new System.Drawing.Size(51, 20);
            this.label5.TabIndex = 34;
            this.label5.Text = "[عنوان:]";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProductName
            // 
            this.txtProductName.Location = new System.Drawing.Point(44, 41);
            this.txtProductName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.ReadOnly = true;
            this.txtProductName.Size = new System.Drawing.Size(460, 27);
            this.txtProductName.TabIndex = 1075;
            this.txtProductName.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(709, 75);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(44, 20);
            this.label2.TabIndex = 34;
            this.label2.Text = "[انبار:]";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDepot
            // 
            this.cmbDepot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDepot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbDepot.DataSource = this.DepotBindingSource;
            this.cmbDepot.DisplayMember = "name";
            this.cmbDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDepot.FormattingEnabled = true;
            this.cmbDepot.Location = new System.Drawing.Point(547, 72);
            this.cmbDepot.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbDepot.Name = "cmbDepot";
            this.cmbDepot.Size = new System.Drawing.Size(149, 28);
            this.cmbDepot.TabIndex = 1;
            this.cmbDepot.ValueMember = "Guid";
            this.cmbDepot.SelectedIndexChanged += new System.EventHandler(this.cmbDepot_SelectedIndexChanged);
            this.cmbDepot.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            // 
            // DepotBindingSource
            // 
            this.DepotBindingSource.DataSource = typeof(EntityCache.Business.DepotBusiness);
            // 
            // lblEqual
            // 
            this.lblEqual.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEqual.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblEqual.ForeColor = System.Drawing.Color.Blue;
            this.lblEqual.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEqual.Location = new System.Drawing.Point(254, 73);
            this.lblEqual.Name = "lblEqual";
            this.lblEqual.Size = new System.Drawing.Size(19, 24);
            this.lblEqual.TabIndex = 1081;
            this.lblEqual.Text = "=";
            this.lblEqual.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblEqual.Visible = false;
            // 
            // txtQuantity2
            // 
            this.txtQuantity2.Location = new System.Drawing.Point(163, 73);
            this.txtQuantity2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtQuantity2.MaxLength = 15;
            this.txtQuantity2.Name = "txtQuantity2";
            this.txtQuantity2.Size = new System.Drawing.Size(87, 27);
            this.txtQuantity2.TabIndex = 4;
            this.txtQuantity2.Visible = false;
            this.txtQuantity2.TextChanged += new System.EventHandler(this.txtQuantity2_TextChanged);
            this.txtQuantity2.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtQuantity2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            this.txtQuantity2.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // cmbUnit
            // 
            this.cmbUnit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbUnit.DataSource = this.MultiUnitBindingSource;
            this.cmbUnit.DisplayMember = "Name";
            this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnit.FormattingEnabled = true;
            this.cmbUnit.Location = new System.Drawing.Point(276, 72);
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Size = new System.Drawing.Size(135, 28);
            this.cmbUnit.TabIndex = 3;
            this.cmbUnit.ValueMember = "Guid";
            this.cmbUnit.Visible = false;
            // 
            // MultiUnitBindingSource
            // 
            this.MultiUnitBindingSource.DataSource = typeof(EntityCache.Business.OrderDetailBusiness.DisplayMultiVahed);
            this.MultiUnitBindingSource.CurrentChanged += new System.EventHandler(this.MultiUnitBindingSource_CurrentChanged);
            // 
            // txtQuantity
            // 
            this.txtQuantity.Location = new System.Drawing.Point(417, 72);
            this.txtQuantity.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtQuantity.MaxLength = 15;
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(87, 27);
            this.txtQuantity.TabIndex = 2;
            this.txtQuantity.TextChanged += new System.EventHandler(this.txtQuantity_TextChanged);
            this.txtQuantity.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtQuantity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            this.txtQuantity.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // lblUnit2
            // 
            this.lblUnit2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnit2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblUnit2.ForeColor = System.Drawing.Color.Blue;
            this.lblUnit2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblUnit2.Location = new System.Drawing.Point(47, 73);
            this.lblUnit2.Name = "lblUnit2";
            this.lblUnit2.Size = new System.Drawing.Size(110, 24);
            this.lblUnit2.TabIndex = 1082;
            this.lblUnit2.Text = "----";
            this.lblUnit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblUnit2.Visible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(507, 76);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(50, 20);
            this.label3.TabIndex = 34;
            this.label3.Text = "[مقدار:]";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PIC
            // 
            this.PIC.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.PIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PIC.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PIC.Location = new System.Drawing.Point(44, 136);
            this.PIC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PIC.Name = "PIC";
            this.PIC.Size = new System.Drawing.Size(113, 96);
            this.PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PIC.TabIndex = 1083;
            this.PIC.TabStop = false;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(666, 105);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label4.Size = new System.Drawing.Size(87, 20);
            this.label4.TabIndex = 34;
            this.label4.Text = "[موجودی فعلی:]";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAmount
            // 
            this.lblAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAmount.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblAmount.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.lblAmount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAmount.Location = new System.Drawing.Point(286, 105);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(374, 20);
            this.lblAmount.TabIndex = 1084;
            this.lblAmount.Text = "----";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(698, 136);
            this.label6.Name = "label6";
            this.label6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label6.Size = new System.Drawing.Size(63, 20);
            this.label6.TabIndex = 34;
            this.label6.Text = "[شرح کالا:]";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtServicePrdDescription
            // 
            this.txtServicePrdDescription.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtServicePrdDescription.Enabled = false;
            this.txtServicePrdDescription.ForeColor = System.Drawing.Color.Black;
            this.txtServicePrdDescription.Location = new System.Drawing.Point(163, 136);
            this.txtServicePrdDescription.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtServicePrdDescription.Multiline = true;
            this.txtServicePrdDescription.Name = "txtServicePrdDescription";
            this.txtServicePrdDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtServicePrdDescription.Size = new System.Drawing.Size(533, 96);
            this.txtServicePrdDescription.TabIndex = 1085;
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.HeadHeight = 30;
            this.ucGroupBox3.IsShowHeader = false;
            this.ucGroupBox3.Location = new System.Drawing.Point(17, 251);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(754, 140);
            this.ucGroupBox3.TabIndex = 1086;
            this.ucGroupBox3.Title = "مشخصات کالا";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(698, 268);
            this.label7.Name = "label7";
            this.label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label7.Size = new System.Drawing.Size(69, 20);
            this.label7.TabIndex = 1087;
            this.label7.Text = "[شرح سطر:]";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(41, 406);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(152, 30);
            this.btn_cancel.TabIndex = 7;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnOk.DisplayText = "[تایید (F5)]";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(196, 406);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(247, 30);
            this.btnOk.TabIndex = 6;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 40;
            this.ucGroupBox4.IsShowHeader = false;
            this.ucGroupBox4.Location = new System.Drawing.Point(17, 395);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(754, 54);
            this.ucGroupBox4.TabIndex = 1091;
            this.ucGroupBox4.Title = "        عنوان";
            // 
            // txtDescription
            // 
            this.txtDescription.ContextGuid = null;
            this.txtDescription.Dest = null;
            this.txtDescription.DestType = PacketParser.Entities.TicketTargetEnum.None;
            this.txtDescription.Location = new System.Drawing.Point(44, 265);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Section = PacketParser.Entities.DescSection.DepotReceipt;
            this.txtDescription.Size = new System.Drawing.Size(652, 111);
            this.txtDescription.Src = null;
            this.txtDescription.SrcType = PacketParser.Entities.TicketTargetEnum.None;
            this.txtDescription.TabIndex = 5;
            this.txtDescription.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtDescription.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // lblQt2
            // 
            this.lblQt2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblQt2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblQt2.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblQt2.ForeColor = System.Drawing.Color.Red;
            this.lblQt2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblQt2.Location = new System.Drawing.Point(41, 105);
            this.lblQt2.Name = "lblQt2";
            this.lblQt2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblQt2.Size = new System.Drawing.Size(239, 24);
            this.lblQt2.TabIndex = 1092;
            this.lblQt2.Text = "-----";
            this.lblQt2.Visible = false;
            // 
            // frmDepotReceiptDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 457);
            this.Controls.Add(this.lblQt2);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ucGroupBox4);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.ucGroupBox3);
            this.Controls.Add(this.txtServicePrdDescription);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.PIC);
            this.Controls.Add(this.lblEqual);
            this.Controls.Add(this.txtQuantity2);
            this.Controls.Add(this.cmbUnit);
            this.Controls.Add(this.txtQuantity);
            this.Controls.Add(this.lblUnit2);
            this.Controls.Add(this.cmbDepot);
            this.Controls.Add(this.txtProductName);
            this.Controls.Add(this.btnSearchTafsil);
            this.Controls.Add(this.txtIdProduct);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 503);
            this.MinimizeBox = false;
            this.Name = "frmDepotReceiptDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDepotReceiptDetail_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDepotReceiptDetail_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DepotBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiUnitBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Designer control fields. The attributes only silence the IDE1006 naming rule.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label Label1;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.TextBox txtIdProduct;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label label5;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.TextBox txtProductName;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label label2;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.ComboBox cmbDepot;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label lblEqual;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.TextBox txtQuantity2;
        /// <summary>
        /// Bound to cmbDepot with Guid as value. LoadDepotAsync replaces its DataSource, sometimes
        /// with a placeholder entry first.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.BindingSource DepotBindingSource;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.ComboBox cmbUnit;
        /// <summary>
        /// Its CurrentChanged event drives switching between the product's own unit and a second
        /// unit.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private System.Windows.Forms.BindingSource MultiUnitBindingSource;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.TextBox txtQuantity;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label lblUnit2;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label label3;
        /// <summary>
        /// Shown only when the local setting allows it. AfterSelectAsync fills it with the
        /// product's default picture.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.PictureBox PIC;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label label4;
        /// <summary>
        /// Text and color are set by RefreshAmountAsync: goldenrod for zero, red for negative,
        /// green for positive.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label lblAmount;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
    
        internal System.Windows.Forms.Label label6;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.TextBox txtServicePrdDescription;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label label7;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal DescriptionTextBox txtDescription;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        internal System.Windows.Forms.Label lblQt2;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcButtons btn_cancel;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcButtons btnOk;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcButtons btnSearchTafsil;
        #region Field

        /// <summary>
        /// Set at the start of Dispose and read through IsDisposed by every background callback.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// تماتر مورد استفاده در پردازش پشت سر هم مربوط به مشخصات کالا</summary>
        private CancellationTokenSource? _prdCodeToken = null;
        /// <summary>
        /// تماتر مورد استفاده در پردازش پشت سر هم مربوط به موجودی</summary>
        private CancellationTokenSource? _refreshAmountToken = null;
        /// <summary>
        /// تماتر مورد استفاده در پردازش پشت سر هم مربوط به واحد</summary>
        private CancellationTokenSource? _refreshUnitToken = null;
        /// <summary>
        /// Layout-only frames with no handlers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcGroupBox ucGroupBox3;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:نام‌گذاری به سبک توصیه شده را رعایت کنید", Justification = "<در انتظار بررسی>")]
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        #endregion
    }
}
