/*
 * Edits one GiftBusiness record in a Windows Forms dialog: its title, description, gift type and
 * list of gift products. The constructor stores the record and starts a background task that waits
 * for the window handle, then switches to the UI thread to fill the text boxes, select the radio
 * button for the record's type and bind that type's gift list to the grid through bindTypeGift.
 * Adding, editing and deleting rows change the list held in the record's TypeClass and then rebind
 * the grid. Switching the radio button replaces TypeClass with the other type's object and carries
 * the list over. OK copies the text back and saves the record, and the form closes with
 * DialogResult.OK only when the save reports no error.
 */
using EntityCache.Business.Accounting.Gift;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Setting.Key.Key;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting.Gift.TypeClasses;
using System.Collections.Generic;
using System.Threading;
using AccountingDal.Settings;

namespace AccountingUi.DiscountCoupon.Gift
{
    public class frmGiftMain : FormCustom.AccountingBaseForm
    {
        #region Fields


        /// <summary>
        /// Cancellation source for the initial load, created in the constructor with a 60000 ms (60
        /// s) timeout and cancelled and released in Dispose.
        /// </summary>
        private CancellationTokenSource _loadtoken;
        /// <summary>
        /// Set by Dispose so that later calls return early and the load task stops; IsDisposed
        /// combines it with the base flag.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base IsDisposed, so the load loop also sees a disposal started by this class's
        /// Dispose before the base form has finished its own.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// The gift row under the grid's cursor, kept in step by bindTypeGift_CurrentChanged; the
        /// grid click handler removes or edits this object.
        /// </summary>
        public GiftForProduct Current { get; private set; }

        #endregion

        /// <summary>
        /// The gift record being edited, passed in by the caller; handlers read and change it in
        /// place, and btnOk saves it.
        /// </summary>
        private GiftBusiness _cls;

        /// <summary>
        /// The _isDisposed guard makes a second call return at once, for example after the cancel
        /// button and then FormClosed. The load is cancelled before components and the base form
        /// are disposed, and any failure is logged rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                _loadtoken?.Cancel();
                _loadtoken?.Dispose();
                _loadtoken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the controls, gives the grid the application font with right-to-left layout,
        /// stores the record and starts SetDataAsync without awaiting it; failures are only logged.
        /// </summary>
        public frmGiftMain(String contextGuid, GiftBusiness cls) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                dgTypeGift.Initialize(ApllicationSettings.APPSettings.Font, rightToLeft: true);
                _cls = cls;

                #region Load Data

                _loadtoken?.Cancel();
                // The source cancels itself after 60000 ms, so if the handle is not created within
                // a minute the load loop ends without filling the form.
                _loadtoken = new CancellationTokenSource(60000);
                var Token = _loadtoken.Token;

                // The task is discarded so the constructor stays synchronous; SetDataAsync catches
                // its own exceptions.
                _ = Task.Run(() => SetDataAsync(Token));

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region [FillControl Data]

        /// <summary>
        /// Polls every 100 ms until the form has a window handle, because BeginInvoke needs one,
        /// then queues the fill on the UI thread and returns, so the fill is queued at most once.
        /// It stops without filling if the form is disposed or the token is cancelled first.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);

                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        continue;
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    BeginInvoke(new MethodInvoker(() =>
                    {
                        // Checked again on the UI thread because the form can be disposed, or the
                        // token cancelled, between queuing and running.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        try
                        {
                            #region [List_GiftForProductClasses]
                            List<GiftForProduct> dataGift = null;
                            txtTitel.Text = _cls.Titel;
                            txtDiscription.Text = _cls.Discription;
                            
                            // Only the two known types pick a list; any other value leaves
                            // dataGift null, and the null-conditional then sets the binding's data
                            // source to null.
                            switch (_cls.Type)
                            {
                                case EnTypeChose.GiftPackageForProduct:
                                    // Setting Checked raises CheckedChanged on both radio buttons,
                                    // but the handler changes nothing when the type already
                                    // matches.
                                    rbGiftForProduct.Checked = true;
                                    dataGift = ((GiftPackageForProduct)_cls?.TypeClass).ListGift;
                                    break;
                                case EnTypeChose.SelectGiftByCustomer:
                                    rbSelectByCustomer.Checked = true;
                                    dataGift = ((SelectGiftByCustomer)_cls?.TypeClass).ListGift;
                                    break;
                            }
                            bindTypeGift.DataSource = dataGift?.ToSortableBindingList(token);
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        // [کلیدهای میان بر]
        private async void frmGiftMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape, Insert and F5 press the cancel, add and OK buttons; every other key is
                // passed to KeyManagment.PressAsync.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.Insert:
                        btnSelectGift.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        return;
                    default:
                        var clsKey = new KeyManagment(ContextGuid, this);
                        await clsKey.PressAsync(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the form directly without setting a DialogResult.
        /// </summary>
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            Dispose(true);
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            // Collects either the save result or the caught exception; the finally block uses
            // HasError to choose between showing the messages and closing.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                #region [-  Save  -]

                // A record whose Guid is still Guid.Empty is treated as new and gets a fresh Guid,
                // the current time as Modified and Status true; an existing record keeps its
                // values.
                if (_cls.Guid == Guid.Empty)
                {
                    _cls.Guid = Guid.NewGuid();
                    _cls.Modified = DateTime.Now;
                    _cls.Status = true;

                }

                _cls.Titel = txtTitel.Text;
                _cls.Discription = txtDiscription.Text;

                // The type comes from the radio buttons: whenever rbGiftForProduct is unchecked,
                // SelectGiftByCustomer is saved.
                if (rbGiftForProduct.Checked)
                {
                    _cls.Type = EnTypeChose.GiftPackageForProduct;
                }
                else
                {
                    _cls.Type = EnTypeChose.SelectGiftByCustomer;
                }


                var r =await _cls.SaveAsync();

                res.AddReturnedValue(r);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            finally
            {
                // On error the form stays open and shows the messages so the user can retry;
                // otherwise DialogResult.OK tells the caller the record was saved.
                if (res.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Closing disposes the form; the _isDisposed guard returns early if Dispose already ran.
        /// </summary>
        private void frmGiftMain_FormClosed_1(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Opens frmGiftDetail on a blank GiftForProduct. On OK it copies only ProductGuid and
        /// Count into a new GiftForProduct, appends it to the current type's list and rebinds the
        /// grid so the row appears. Nothing is added when the dialog is cancelled or the type is
        /// neither known value.
        /// </summary>
        private void btnSelectGift_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmGiftDetail(ContextGuid, new GiftForProduct(ContextGuid));
                if (frm.ShowDialog() == DialogResult.OK)
                {

 
                    switch (_cls.Type)
                    {
                        case EnTypeChose.GiftPackageForProduct:
                            ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.Add(new GiftForProduct(ContextGuid)
                            {
                                ProductGuid = frm.Cls.ProductGuid,
                                Count = frm.Cls.Count,
                            });
                            bindTypeGift.DataSource = ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift?.ToSortableBindingList();
                            break;
                        case EnTypeChose.SelectGiftByCustomer:
                            ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.Add(new GiftForProduct(ContextGuid)
                            {
                                ProductGuid = frm.Cls.ProductGuid,
                                Count = frm.Cls.Count,
                            });
                            bindTypeGift.DataSource = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift?.ToSortableBindingList();
                            break;
                    }
                }
                // Runs whatever the dialog returned.
                frm.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    

        /// <summary>
        /// Current follows the binding's current item and is null when the list is empty.
        /// </summary>
        private void bindTypeGift_CurrentChanged(object sender, EventArgs e)
        {
            Current = (GiftForProduct)bindTypeGift.Current;
        }

        /// <summary>
        /// Ignores right clicks and clicks with no current row or item. A click in the dgDelete
        /// column removes Current from the active type's list; a click in the dgEdite column opens
        /// frmGiftDetail with the Current object itself rather than a new one.
        /// </summary>
        private void dgTypeGift_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    return;
                }

                if (bindTypeGift == null || bindTypeGift.Current == null || dgTypeGift?.CurrentRow == null)
                {
                    return;
                }

                if (Current == null)
                {
                    return;
                }

                // The column is read from the grid's CurrentCell, not from e.ColumnIndex.
                if (dgTypeGift?.CurrentCell.ColumnIndex == dgDelete.Index)
                {
                    switch (_cls.Type)
                    {
                        case EnTypeChose.GiftPackageForProduct:
                            ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.Remove(Current);

                            break;
                        case EnTypeChose.SelectGiftByCustomer:
                            ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.Remove(Current);
                            break;
                    }
                }

                if (dgTypeGift?.CurrentCell.ColumnIndex == dgEdite.Index)
                {
                    var frm = new frmGiftDetail(ContextGuid, Current);
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        frm.Close();
                    }
                }

                // Rebinding makes the grid show removed or edited rows; it also runs on left
                // clicks in any other column.
                switch (_cls.Type)
                {
                    case EnTypeChose.GiftPackageForProduct:
                        bindTypeGift.DataSource = ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.ToSortableBindingList();
                        break;
                    case EnTypeChose.SelectGiftByCustomer:
                        bindTypeGift.DataSource = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.ToSortableBindingList(); 
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles CheckedChanged for both radio buttons. When the checked button differs from
        /// _cls.Type, it sets the new type, reads the list from the old TypeClass, and stores a new
        /// TypeClass of the chosen kind holding that same list. For example, switching from
        /// SelectGiftByCustomer with 3 rows gives a GiftPackageForProduct with those 3 rows. When
        /// the type already matches, nothing changes, so the checks made by the load code do not
        /// reset TypeClass.
        /// </summary>
        private void rbGiftForProduct_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbGiftForProduct.Checked && _cls.Type !=EnTypeChose.GiftPackageForProduct)
                {
                    _cls.Type = EnTypeChose.GiftPackageForProduct;
                    var dataGift = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift;

                    _cls.TypeClass = new GiftPackageForProduct();
                    ((GiftPackageForProduct)_cls.TypeClass).ListGift = dataGift;
                }
                if (rbSelectByCustomer.Checked && _cls.Type != EnTypeChose.SelectGiftByCustomer)
                {
                    _cls.Type = EnTypeChose.SelectGiftByCustomer;
                    var dataGift = ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift;
                    _cls.TypeClass = new SelectGiftByCustomer();
                    ((SelectGiftByCustomer)_cls.TypeClass).ListGift = dataGift;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Selects the radio button for the stored type; the later fill selects it again, and
        /// neither call changes TypeClass because the type already matches.
        /// </summary>
        private void frmGiftMain_Load(object sender, EventArgs e)
        {
            try
            {
                switch (_cls.Type)
                {
                    case EnTypeChose.GiftPackageForProduct:
                        rbGiftForProduct.Checked = true;

                        break;
                    case EnTypeChose.SelectGiftByCustomer:
                        rbSelectByCustomer.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container that owns designer components such as bindTypeGift; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Grid columns bind to Code, Name, Count, EditImage, DeleteImage and ProductGuid of the
        /// bound items, with AutoGenerateColumns off and ProductGuid hidden. Both radio buttons
        /// share rbGiftForProduct_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.bindTypeGift = new System.Windows.Forms.BindingSource(this.components);
            this.txtDiscription = new System.Windows.Forms.TextBox();
            this.txtTitel = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.btnSelectGift = new FormCustom.UC.UcButtons();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.dgTypeGift = new System.Windows.Forms.DataGridView();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgEdite = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgDelete = new System.Windows.Forms.DataGridViewImageColumn();
            this.productGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rbGiftForProduct = new System.Windows.Forms.RadioButton();
            this.rbSelectByCustomer = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeGift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgTypeGift)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.ucGroupBox1.HeadHeight = 36;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(913, 267);
            this.ucGroupBox1.TabIndex = 9;
            this.ucGroupBox1.Title = "[مدیریت هدیه ها]";
            // 
            // bindTypeGift
            // 
            this.bindTypeGift.DataSource = typeof(EntityCache.Business.Accounting.Gift.TypeClasses.GiftForProduct);
            this.bindTypeGift.CurrentChanged += new System.EventHandler(this.bindTypeGift_CurrentChanged);
            // 
            // txtDiscription
            // 
            this.txtDiscription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiscription.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtDiscription.Location = new System.Drawing.Point(34, 126);
            this.txtDiscription.Multiline = true;
            this.txtDiscription.Name = "txtDiscription";
            this.txtDiscription.Size = new System.Drawing.Size(771, 134);
            this.txtDiscription.TabIndex = 3;
            // 
            // txtTitel
            // 
            this.txtTitel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitel.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtTitel.Location = new System.Drawing.Point(496, 84);
            this.txtTitel.Name = "txtTitel";
            this.txtTitel.Size = new System.Drawing.Size(309, 26);
            this.txtTitel.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label4.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(820, 126);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 18);
            this.label4.TabIndex = 14;
            this.label4.Text = "[شرح: ]";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(943, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 13);
            this.label2.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(812, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 18);
            this.label1.TabIndex = 11;
            this.label1.Text = "[عنوان: ]";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(23, 522);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(157, 30);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(196, 522);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(179, 30);
            this.btnOk.TabIndex = 5;
            this.btnOk.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // btnSelectGift
            // 
            this.btnSelectGift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectGift.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectGift.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSelectGift.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectGift.DisplayText = "[افزودن هدیه (Insert)]";
            this.btnSelectGift.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnSelectGift.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectGift.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectGift.IsShowMoreDetails = false;
            this.btnSelectGift.Location = new System.Drawing.Point(243, 84);
            this.btnSelectGift.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnSelectGift.Name = "btnSelectGift";
            this.btnSelectGift.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectGift.Size = new System.Drawing.Size(187, 36);
            this.btnSelectGift.TabIndex = 2;
            this.btnSelectGift.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnSelectGift.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnSelectGift.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectGift_OnClick);
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.ucGroupBox2.HeadHeight = 36;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(0, 268);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(913, 249);
            this.ucGroupBox2.TabIndex = 32;
            this.ucGroupBox2.Title = "[کالاهایی زیر هدیه داده می شود]";
            // 
            // dgTypeGift
            // 
            this.dgTypeGift.AutoGenerateColumns = false;
            this.dgTypeGift.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.dgTypeGift.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTypeGift.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.countDataGridViewTextBoxColumn,
            this.dgEdite,
            this.dgDelete,
            this.productGuidDataGridViewTextBoxColumn});
            this.dgTypeGift.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgTypeGift.DataSource = this.bindTypeGift;
            this.dgTypeGift.Location = new System.Drawing.Point(12, 312);
            this.dgTypeGift.Name = "dgTypeGift";
            this.dgTypeGift.RowHeadersWidth = 62;
            this.dgTypeGift.Size = new System.Drawing.Size(890, 195);
            this.dgTypeGift.TabIndex = 4;
            this.dgTypeGift.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgTypeGift_CellMouseClick);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            this.codeDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            this.codeDataGridViewTextBoxColumn.Width = 75;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[نام کالا ]";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // countDataGridViewTextBoxColumn
            // 
            this.countDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.countDataGridViewTextBoxColumn.DataPropertyName = "Count";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            this.countDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.countDataGridViewTextBoxColumn.HeaderText = "[تعداد هدیه ]";
            this.countDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.countDataGridViewTextBoxColumn.Name = "countDataGridViewTextBoxColumn";
            // 
            // dgEdite
            // 
            this.dgEdite.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgEdite.DataPropertyName = "EditImage";
            this.dgEdite.HeaderText = "";
            this.dgEdite.MinimumWidth = 8;
            this.dgEdite.Name = "dgEdite";
            this.dgEdite.ReadOnly = true;
            this.dgEdite.Width = 8;
            // 
            // dgDelete
            // 
            this.dgDelete.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgDelete.DataPropertyName = "DeleteImage";
            this.dgDelete.HeaderText = "";
            this.dgDelete.MinimumWidth = 8;
            this.dgDelete.Name = "dgDelete";
            this.dgDelete.ReadOnly = true;
            this.dgDelete.Width = 8;
            // 
            // productGuidDataGridViewTextBoxColumn
            // 
            this.productGuidDataGridViewTextBoxColumn.DataPropertyName = "ProductGuid";
            this.productGuidDataGridViewTextBoxColumn.HeaderText = "ProductGuid";
            this.productGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.productGuidDataGridViewTextBoxColumn.Name = "productGuidDataGridViewTextBoxColumn";
            this.productGuidDataGridViewTextBoxColumn.Visible = false;
            this.productGuidDataGridViewTextBoxColumn.Width = 150;
            // 
            // rbGiftForProduct
            // 
            this.rbGiftForProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbGiftForProduct.AutoSize = true;
            this.rbGiftForProduct.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbGiftForProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbGiftForProduct.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbGiftForProduct.Location = new System.Drawing.Point(708, 51);
            this.rbGiftForProduct.Name = "rbGiftForProduct";
            this.rbGiftForProduct.Size = new System.Drawing.Size(160, 22);
            this.rbGiftForProduct.TabIndex = 0;
            this.rbGiftForProduct.TabStop = true;
            this.rbGiftForProduct.Text = "[برای هر کالا ، هدیه خاص]";
            this.rbGiftForProduct.UseVisualStyleBackColor = false;
            this.rbGiftForProduct.CheckedChanged += new System.EventHandler(this.rbGiftForProduct_CheckedChanged);
            // 
            // rbSelectByCustomer
            // 
            this.rbSelectByCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbSelectByCustomer.AutoSize = true;
            this.rbSelectByCustomer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbSelectByCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbSelectByCustomer.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbSelectByCustomer.Location = new System.Drawing.Point(306, 51);
            this.rbSelectByCustomer.Name = "rbSelectByCustomer";
            this.rbSelectByCustomer.Size = new System.Drawing.Size(181, 22);
            this.rbSelectByCustomer.TabIndex = 1;
            this.rbSelectByCustomer.TabStop = true;
            this.rbSelectByCustomer.Text = "[انتخاب هدیه بر عهده خریدار]";
            this.rbSelectByCustomer.UseVisualStyleBackColor = false;
            this.rbSelectByCustomer.CheckedChanged += new System.EventHandler(this.rbGiftForProduct_CheckedChanged);
            // 
            // frmGiftMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(915, 561);
            this.Controls.Add(this.rbSelectByCustomer);
            this.Controls.Add(this.rbGiftForProduct);
            this.Controls.Add(this.dgTypeGift);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.btnSelectGift);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtDiscription);
            this.Controls.Add(this.txtTitel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ucGroupBox1);
            this.Margin = new System.Windows.Forms.Padding(3);
            this.Name = "frmGiftMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[مدیریت هدیه ها]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGiftMain_FormClosed_1);
            this.Load += new System.EventHandler(this.frmGiftMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmGiftMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeGift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgTypeGift)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.TextBox txtDiscription;
        private System.Windows.Forms.TextBox txtTitel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.BindingSource bindTypeGift;
        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcButtons btnSelectGift;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private System.Windows.Forms.DataGridView dgTypeGift;
        private System.Windows.Forms.RadioButton rbGiftForProduct;
        private System.Windows.Forms.RadioButton rbSelectByCustomer;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn countDataGridViewTextBoxColumn;
        /// <summary>
        /// The dgEdite and dgDelete indexes are compared with the clicked cell's column in
        /// dgTypeGift_CellMouseClick.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn dgEdite;
        private System.Windows.Forms.DataGridViewImageColumn dgDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn productGuidDataGridViewTextBoxColumn;
    }
}
