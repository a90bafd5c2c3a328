/*
 * Builds a coupon code from a chosen length in nudCountText and a set of allowed characters in
 * txtText. Pressing btnOk draws each character with a cryptographic random number generator on a
 * worker thread and shows the result in textBox1.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.DiscountCoupon;

public class frmCouponRandom : CacheBaseForm
{
    public new bool IsDisposed => base.IsDisposed || _isDisposed;
    private bool _isDisposed;
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        // Repeated Dispose calls return early, so the components and the base form are released
        // only once.
        if (_isDisposed) return;
        _isDisposed = true;
        components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// تابع رندوم
    /// </summary>
    /// <param name="text"></param>
    /// <param name="lenght"></param>
    /// <returns></returns>
    private async Task<string> RandomAsync(string text, int lenght)
    {
        var newCaption = new System.Text.StringBuilder();
        try
        {
            using (var random = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                for (var i = 0; i < lenght; i++)
                {
                    random.GetBytes(bytes);
                    // Four random bytes become an unsigned integer, which is reduced modulo the
                    // alphabet size. For example, text "AB12" and a value of 13 give index 13 % 4
                    // = 1, which picks 'B'. Empty text makes the modulo throw, and the error is
                    // logged with an empty result returned.
                    var c = text[(int)(BitConverter.ToUInt32(bytes, 0) % (uint)text.Length)];

                    newCaption.Append(c);
                }
            }
        }
        catch (Exception e) { Log.Error(e, ""); }
        return newCaption.ToString();
    }

    public frmCouponRandom(string contextGuid) : base(contextGuid)
    {
        InitializeComponent();
    }


    private NumericUpDown nudCountText;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtText;
    private FormCustom.UC.UcButtons btnOk;
    private TextBox textBox1;
    private System.Windows.Forms.Label label3;

    private async void ucButtons1_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Control values are read here on the UI thread before Task.Run, because the worker
            // thread must not touch the controls.
            var text = txtText.Text;
            var length = (int)nudCountText.Value;
            textBox1.Text = await Task.Run(() => { return RandomAsync(text, length); });

        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void InitializeComponent()
    {
            this.nudCountText = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize) (this.nudCountText)).BeginInit();
            this.SuspendLayout();
            // 
            // nudCountText
            // 
            this.nudCountText.Location = new System.Drawing.Point(13, 12);
            this.nudCountText.Name = "nudCountText";
            this.nudCountText.Size = new System.Drawing.Size(198, 20);
            this.nudCountText.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(216, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "تعداد حروف کد کوپن: ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(216, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(134, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "حروف به کار رفته در کوپن: ";
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(13, 42);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(198, 20);
            this.txtText.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Corner25X8;
            this.btnOk.DisplayText = "تایید (F5)";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(13, 80);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(77, 30);
            this.btnOk.TabIndex = 5;
            this.btnOk.TitleFont = new System.Drawing.Font("Anjoman Regular", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = FormCustom.UC.EnButtonType.Query;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.ucButtons1_OnClick);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(13, 118);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(198, 20);
            this.textBox1.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(216, 121);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "کد کوپن: ";
            // 
            // frmCouponRandom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(361, 161);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudCountText);
            this.Name = "frmCouponRandom";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize) (this.nudCountText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
    }
}
