/*
 * Shows a borderless chooser of linked-document buttons for one order, reception or pardakht item,
 * and adds the documents the user picks in a filter dialog as links on that item. Each constructor
 * stores one of the three items and leaves the other two null. DesigneLayoutForm then reveals
 * buttons based on which item is set and, for an order, its FactorType. The reception and
 * sell-invoice clicks open a filter form scoped by the item's tafsil guid, call AddToLinkedSanads
 * for each selection, and close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.Attachment;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using FormCustom;
using Serilog;

public class SelectLinkedSanadType : AccountingBaseForm
{
    private readonly OrderBusiness _orderItem;
    private readonly ReceptionBusiness _receptionItem;
    private readonly PardakhtBusiness _pardakhtItem;
    private bool _isDisposed;
    private System.ComponentModel.Container components = null;
    private FlowLayoutPanel flowLayoutPanel1;
    internal Button Btn_Pardakht;
    internal Button Btn_Reception;
    internal Button Btn_OrderBackBuy;
    internal Button Btn_OrderBackSell;
    internal Button Btn_OrderBuy;
    internal Button Btn_OrderSell;
    /// <summary>
    /// Reports disposed once either the base form or this class's own Dispose path has run.
    /// </summary>
    public bool IsDisposed => base.IsDisposed || _isDisposed;

    public IMenuAccess Access { get; private set; }

    private void DesigneLayoutForm()
    {
        try
        {
            if (_orderItem != null)
            {
                // All buttons start hidden in InitializeComponent, so any FactorType not listed
                // leaves the form with no visible button; for example ReturnBuyInvoice shows
                // Btn_Reception and Btn_OrderBuy.
                switch (_orderItem.FactorType)
                {
                    case Document.SellInvoice:
                        Btn_Reception.Visible = true;
                        break;
                    case Document.BuyInvoice:
                        Btn_Pardakht.Visible = true;
                        break;
                    case Document.ReturnSellInvoice:
                        Btn_Pardakht.Visible = true;
                        Btn_OrderSell.Visible = true;
                        break;
                    case Document.ReturnBuyInvoice:
                        Btn_Reception.Visible = true;
                        Btn_OrderBuy.Visible = true;
                        break;
                }
            }
            else if (_receptionItem != null)
            {
                // A reception item offers only Btn_OrderSell; the false assignments restate the
                // hidden state. When only a pardakht item is set, neither branch runs and every
                // button stays hidden.
                Btn_OrderSell.Visible = true;
                Btn_OrderBackBuy.Visible = Btn_OrderBackSell.Visible = false;
                Btn_OrderBuy.Visible = Btn_Pardakht.Visible = Btn_Reception.Visible = false;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // The flag is set before base.Dispose, so a re-entrant or repeated call returns at
            // once instead of disposing twice.
            if (_isDisposed) return;
            _isDisposed = true;
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public SelectLinkedSanadType(string contextGuid, IMenuAccess _menu, OrderBusiness orderItem) : base(contextGuid)
    {
        try
        {
            // InitializeComponent must run before DesigneLayoutForm, which reads the button fields
            // it creates.
            InitializeComponent();
            Access = _menu;
            _orderItem = orderItem;
            DesigneLayoutForm();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public SelectLinkedSanadType(string contextGuid, IMenuAccess _menu, ReceptionBusiness receptionItem) : base(
        contextGuid)
    {
        try
        {
            InitializeComponent();
            Access = _menu;
            _receptionItem = receptionItem;
            DesigneLayoutForm();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public SelectLinkedSanadType(string contextGuid, IMenuAccess _menu, PardakhtBusiness pardakhtItem) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            Access = _menu;
            _pardakhtItem = pardakhtItem;
            DesigneLayoutForm();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void Btn_Pardakht_Click(object sender, EventArgs e)
    {
        try
        {
            await _orderItem.GetLinkedSanadAsync(system);
            // Opens the same filter form as the reception click, differing only in the fourth
            // argument, false here and true there.
            var filter = new Report.Filter_Forms.FRMFilterReceptionPardakht(ContextGuid, true,
                _orderItem.GetTafsilGuid(), false, Access);
            Utilities.CheckVisibility(this);
            if (filter.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var docGuid in filter.SelectedGuids)
                {
                }
            }

            // Close runs whether the dialog returned OK or not.
            Close();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex, "");
        }
    }

    private void Btn_Reception_Click(object sender, EventArgs e)
    {
        try
        {
            var filter = new Report.Filter_Forms.FRMFilterReceptionPardakht(ContextGuid, true,
                _orderItem.GetTafsilGuid(), true, Access);
            Utilities.CheckVisibility(this);
            if (filter.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var docGuid in filter.SelectedGuids)
                {
                    // Each chosen guid is linked with the fixed type Document.SellReception.
                    _orderItem.AddToLinkedSanads(docGuid, Document.SellReception, false);
                }
            }

            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void Btn_OrderBuy_Click(object sender, EventArgs e)
    {
    }

    private void Btn_OrderSell_Click(object sender, EventArgs e)
    {
        try
        {
            // The tafsil guid comes from the reception item when one is set, otherwise from the
            // order item.
            var filter = new Report.Filter_Forms.FRMFilterFactor(ContextGuid, Access, true,
                _receptionItem != null ? _receptionItem.TafsilGuid : _orderItem.GetTafsilGuid(),
                true);
            Utilities.CheckVisibility(this);
            if (filter.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var item in filter.SelectedItems)
                {
                    // Each selection is linked with its own FactorType to whichever of the two
                    // items is present.
                    if (_receptionItem != null)
                        _receptionItem.AddToLinkedSanads(item.Guid, item.FactorType, false);
                    else
                        _orderItem.AddToLinkedSanads(item.Guid, item.FactorType, false);
                }
            }

            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void SelectLinkedSanadType_KeyDown(object sender, KeyEventArgs e)
    {
        // This handler sees Escape even while a button has focus, because KeyPreview is turned on
        // in InitializeComponent.
        if (e.KeyCode == Keys.Escape)
        {
            Close();
        }
    }

    private void SelectLinkedSanadType_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Disposes right after closing; the _isDisposed guard keeps any later Dispose call
        // harmless.
        Dispose();
    }

    /// <summary>
    /// Builds six buttons of equal size stacked in a flow panel, all hidden until DesigneLayoutForm
    /// shows some. The form is borderless, right-to-left and centred on screen.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        flowLayoutPanel1 = new FlowLayoutPanel();
        Btn_Pardakht = new Button();
        Btn_Reception = new Button();
        Btn_OrderBuy = new Button();
        Btn_OrderBackBuy = new Button();
        Btn_OrderSell = new Button();
        Btn_OrderBackSell = new Button();
        flowLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.Controls.Add(Btn_Pardakht);
        flowLayoutPanel1.Controls.Add(Btn_Reception);
        flowLayoutPanel1.Controls.Add(Btn_OrderBuy);
        flowLayoutPanel1.Controls.Add(Btn_OrderBackBuy);
        flowLayoutPanel1.Controls.Add(Btn_OrderSell);
        flowLayoutPanel1.Controls.Add(Btn_OrderBackSell);
        flowLayoutPanel1.Location = new Point(12, 12);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new Size(300, 225);
        flowLayoutPanel1.TabIndex = 0;
        // 
        // Btn_Pardakht
        // 
        Btn_Pardakht.BackColor = SystemColors.ControlLightLight;
        Btn_Pardakht.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Btn_Pardakht.Location = new Point(1, 4);
        Btn_Pardakht.Margin = new Padding(3, 4, 3, 4);
        Btn_Pardakht.Name = "Btn_Pardakht";
        Btn_Pardakht.Size = new Size(296, 28);
        Btn_Pardakht.TabIndex = 11;
        Btn_Pardakht.Text = "[پرداخت]";
        Btn_Pardakht.UseVisualStyleBackColor = false;
        Btn_Pardakht.Visible = false;
        Btn_Pardakht.Click += new EventHandler(Btn_Pardakht_Click);
        // 
        // Btn_Reception
        // 
        Btn_Reception.BackColor = SystemColors.ControlLightLight;
        Btn_Reception.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Btn_Reception.Location = new Point(1, 40);
        Btn_Reception.Margin = new Padding(3, 4, 3, 4);
        Btn_Reception.Name = "Btn_Reception";
        Btn_Reception.Size = new Size(296, 28);
        Btn_Reception.TabIndex = 10;
        Btn_Reception.Text = "[دریافت]";
        Btn_Reception.UseVisualStyleBackColor = false;
        Btn_Reception.Visible = false;
        Btn_Reception.Click += new EventHandler(Btn_Reception_Click);
        // 
        // Btn_OrderBuy
        // 
        Btn_OrderBuy.BackColor = SystemColors.ControlLightLight;
        Btn_OrderBuy.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Btn_OrderBuy.Location = new Point(1, 76);
        Btn_OrderBuy.Margin = new Padding(3, 4, 3, 4);
        Btn_OrderBuy.Name = "Btn_OrderBuy";
        Btn_OrderBuy.Size = new Size(296, 28);
        Btn_OrderBuy.TabIndex = 7;
        Btn_OrderBuy.Text = "[فاکتور خرید]";
        Btn_OrderBuy.UseVisualStyleBackColor = false;
        Btn_OrderBuy.Visible = false;
        Btn_OrderBuy.Click += new EventHandler(Btn_OrderBuy_Click);
        // 
        // Btn_OrderBackBuy
        // 
        Btn_OrderBackBuy.BackColor = SystemColors.ControlLightLight;
        Btn_OrderBackBuy.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Btn_OrderBackBuy.Location = new Point(1, 112);
        Btn_OrderBackBuy.Margin = new Padding(3, 4, 3, 4);
        Btn_OrderBackBuy.Name = "Btn_OrderBackBuy";
        Btn_OrderBackBuy.Size = new Size(296, 28);
        Btn_OrderBackBuy.TabIndex = 9;
        Btn_OrderBackBuy.Text = "[فاکتور برگشت از خرید]";
        Btn_OrderBackBuy.UseVisualStyleBackColor = false;
        Btn_OrderBackBuy.Visible = false;
        // 
        // Btn_OrderSell
        // 
        Btn_OrderSell.BackColor = SystemColors.ControlLightLight;
        Btn_OrderSell.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Btn_OrderSell.Location = new Point(1, 148);
        Btn_OrderSell.Margin = new Padding(3, 4, 3, 4);
        Btn_OrderSell.Name = "Btn_OrderSell";
        Btn_OrderSell.Size = new Size(296, 28);
        Btn_OrderSell.TabIndex = 6;
        Btn_OrderSell.Text = "[فاکتور فروش]";
        Btn_OrderSell.UseVisualStyleBackColor = false;
        Btn_OrderSell.Visible = false;
        Btn_OrderSell.Click += new EventHandler(Btn_OrderSell_Click);
        // 
        // Btn_OrderBackSell
        // 
        Btn_OrderBackSell.BackColor = SystemColors.ControlLightLight;
        Btn_OrderBackSell.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        Btn_OrderBackSell.Location = new Point(1, 184);
        Btn_OrderBackSell.Margin = new Padding(3, 4, 3, 4);
        Btn_OrderBackSell.Name = "Btn_OrderBackSell";
        Btn_OrderBackSell.Size = new Size(296, 28);
        Btn_OrderBackSell.TabIndex = 8;
        Btn_OrderBackSell.Text = "[فاکتور برگشت از فروش]";
        Btn_OrderBackSell.UseVisualStyleBackColor = false;
        Btn_OrderBackSell.Visible = false;
        // 
        // SelectLinkedSanadType
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.DeepSkyBlue;
        ClientSize = new Size(324, 243);
        Controls.Add(flowLayoutPanel1);
        FormBorderStyle = FormBorderStyle.None;
        KeyPreview = true;
        Name = "SelectLinkedSanadType";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterScreen;
        FormClosed += new FormClosedEventHandler(SelectLinkedSanadType_FormClosed);
        KeyDown += new KeyEventHandler(SelectLinkedSanadType_KeyDown);
        flowLayoutPanel1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
