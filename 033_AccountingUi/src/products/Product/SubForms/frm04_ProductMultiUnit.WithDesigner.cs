/*
 * Hosts a multi-unit editor that fills a borderless product sub-form and passes it the context
 * GUID and product. Loading starts the editor's initialisation on the thread pool, fetching asks
 * it to apply its units, and closing disposes the form.
 */
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Products.Product.UC;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace AccountingUi.Products.Product.SubForms;

public class frm04_ProductMultiUnit : frmProductBaseForm
{
    private bool _isDisposed;
    /// <summary>
    /// True once this form's Dispose has run, even before the base flag is set.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    // Designer
    private System.ComponentModel.IContainer components;
    private UcMultiUnit ucMultiUnit1;

    public override Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            // Launch UI bind off the UI thread
            Task.Run(() => ucMultiUnit1.InitAsync(ContextGuid, Product, token));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", "LoadDataAsync");
        }

        return Task.CompletedTask;
    }

    public override Task FetchDataAsync(CancellationToken token)
    {
        try
        {
            ucMultiUnit1.SetMultiUnit();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", "FetchDataAsync");
        }

        return Task.CompletedTask;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Makes a second call a no-op, for example after FormClosed has already disposed the
            // form.
            if (_isDisposed) return;
            _isDisposed = true;

            components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", "Dispose");
        }
    }

    public frm04_ProductMultiUnit(string contextGuid, ProductBusiness prd) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            // If InitializeComponent throws, the error is logged and Product stays unset.
            this.Product = prd;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", ".ctor");
        }
    }

    private void frm04_ProductMultiUnit_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Disposing on close means this instance cannot be shown again.
        Dispose(true);
    }

    private void InitializeComponent()
    {
            ucMultiUnit1 = new AccountingUi.Products.Product.UC.UcMultiUnit();
            SuspendLayout();
            // 
            // ucMultiUnit1
            // 
            ucMultiUnit1.BackColor = System.Drawing.Color.Transparent;
            ucMultiUnit1.Dock = DockStyle.Fill;
            ucMultiUnit1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucMultiUnit1.Location = new System.Drawing.Point(0, 0);
            ucMultiUnit1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucMultiUnit1.Name = "ucMultiUnit1";
            ucMultiUnit1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucMultiUnit1.Size = new System.Drawing.Size(514, 501);
            ucMultiUnit1.TabIndex = 1;
            // 
            // frm04_ProductMultiUnit
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            ClientSize = new System.Drawing.Size(514, 501);
            Controls.Add(ucMultiUnit1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "frm04_ProductMultiUnit";
            Text = "frm04_ProductMultiUnit";
            FormClosed += frm04_ProductMultiUnit_FormClosed;
            ResumeLayout(false);
        }
}
