/*
 * Edits one AbadDetBusiness item in a modal dialog: the combo picks a shape, and the text boxes
 * take X, Y or the diameter box (TXTGhotr), Z and a count. Every refresh goes through
 * RefreshLables, which parses the boxes into the business object and shows back its description,
 * Mohit and Masahat. Boxes show "/" as the decimal separator, so the code swaps "/" for "." before
 * parsing and "." for "/" when formatting. Enter moves focus from field to field, and Enter on the
 * count presses OK. OK closes with DialogResult.OK only when Mohit and Masahat are both positive,
 * and the caller then reads CurrentItem.
 */
using AccountingUi.Setting.Key.Key;
using EntityCache.Business.OrderDepot;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor.Abad
{
    [DesignerGenerated]
    public partial class FRMAbadDetail : AccountingBaseForm
    {
        // Methods
        public FRMAbadDetail(string contextGuid, AbadDetBusiness cls)
            : base(contextGuid)
        {
            // Any exception is logged and swallowed, so the dialog can still open with only some
            // fields filled.
            try
            {
                this.InitializeComponent();
                this._cls = cls;
                // Setting ShapeType changes the combo's SelectedIndex and raises
                // SelectedIndexChanged. The combo is not focused yet, so that handler lays out the
                // fields but does not refresh the model.
                this.ShapeType = this._cls.ShapeType;
                this.TXTX.Text = this._cls.XForDisplay;
                this.TXTY.Text = this._cls.YForDisplay;
                this.TXTZ.Text = this._cls.ZForDisplay;
                // A stored count of zero is shown as "1" so a new item starts with one piece.
                if ((this._cls != null) && (this._cls.Count == 0M))
                {
                    this.TXTCount.Text = "1";
                }
                else
                {
                    // Assigning TXTCount.Text runs TXTCount_TextChanged, which calls RefreshLables
                    // with no focus check and copies all box values back into _cls.
                    this.TXTCount.Text = this._cls.CountForDisplay;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void FRMAbadDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Dispose is guarded by _isDisposed, so a second call after closing does nothing.
            this.Dispose(true);
        }
        public void CMBShapeType_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter only advances once a shape is selected; with no selection the key goes on
                // as usual.
                if ((e.KeyCode == Keys.Return) & (this.CMBShapeType.SelectedIndex != -1))
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    if (this.TXTX.Enabled & this.TXTX.Visible)
                    {
                        this.TXTX.Focus();
                    }
                    else
                    {
                        // When TXTX cannot take focus, a Tab keystroke moves focus to the next
                        // control in tab order.
                        SendKeys.Send("{Tab}");
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void CMBShapeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Starts from a baseline, with the diameter and Y boxes hidden and the default
                // label texts, and then lets each shape case show its own fields.
                this.TXTGhotr.Visible = false;
                this.TXTY.Visible = false;
                this.LBLY.Text = Utilities.GetTranslate("&عرض :");
                this.LBLX.Text = Utilities.GetTranslate("&طول :");
                this.LBLH.Text = Utilities.GetTranslate("&ارتفاع :");
                // ShapeType maps the combo's SelectedIndex back to a Shape. Index -1 gives Sphere,
                // which matches no case here.
                switch (this.ShapeType)
                {
                    case Shape.Circle:
                        // TXTGhotr and TXTY share the same location, so BringToFront puts the box
                        // for the current shape on top.
                        this.TXTGhotr.BringToFront();
                        this.TXTGhotr.Visible = true;
                        this.LBLY.Text = Utilities.GetTranslate("&قطر :");
                        this.LBLX.Text = Utilities.GetTranslate("&شعاع :");
                        break;

                    case Shape.Rectangular:
                        this.TXTY.BringToFront();
                        this.TXTY.Visible = true;
                        this.TXTY.Enabled = true;
                        break;

                    // Only this case enables TXTZ and LBLH; no other step in this handler turns
                    // them off again.
                    case Shape.RectangularSolid:
                        this.TXTY.BringToFront();
                        this.TXTY.Visible = true;
                        this.TXTY.Enabled = true;
                        this.TXTZ.Enabled = true;
                        this.TXTZ.Visible = true;
                        this.LBLH.Enabled = true;
                        break;
                }
                // Only a change the user makes in the combo refreshes the model. Changes made in
                // code skip it, and Load calls RefreshLables itself.
                if (this.CMBShapeType.Focused)
                {
                    this.RefreshLables();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTX_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // SelectAll makes typing replace the whole value. The yellow background marks the
                // active field and LostFocus sets it back to white.
                this.TXTX.SelectAll();
                this.TXTX.BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Conversion.Val reads the leading number after "/" becomes ".", so "2/5" gives
                // 2.5 and passes. Empty, zero or non-numeric text makes Enter do nothing.
                if ((e.KeyCode == Keys.Return) & (Conversion.Val(this.TXTX.Text.Replace("/", ".")) > 0.0))
                {
                    e.Handled = true;
                    e.SuppressKeyPress = false;
                    if (this.TXTY.Enabled & this.TXTY.Visible)
                    {
                        this.TXTY.Focus();
                    }
                    else
                    {
                        SendKeys.Send("{Tab}");
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTX_LostFocus(object sender, EventArgs e)
        {
            this.TXTX.BackColor = Color.White;
        }
        public void TXTX_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.TXTX.Focused)
                {
                    // Keeps the diameter box at twice X: "1/25" parses to 1.25, times 2 gives
                    // 2.50, shown as "2/50". The focus check stops a loop, because
                    // TXTGhotr_TextChanged only writes back while TXTGhotr itself is focused.
                    this.TXTGhotr.Text = (Utilities.ParseToDecimal(this.TXTX.Text.Replace("/", "."), 0M, 3) * 2M).ToString().Replace(".", "/");
                }
                if (this.TXTX.Focused)
                {
                    this.RefreshLables();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTGhotr_GotFocus(object sender, EventArgs e)
        {
            try
            {
                this.TXTGhotr.SelectAll();
                this.TXTGhotr.BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTGhotr_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter moves on only when the diameter is positive.
                if ((e.KeyCode == Keys.Return) & (Conversion.Val(this.TXTGhotr.Text.Replace("/", ".")) > 0.0))
                {
                    if (this.TXTCount.Enabled & this.TXTCount.Visible)
                    {
                        this.TXTCount.Focus();
                    }
                    else
                    {
                        SendKeys.Send("{Tab}");
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTGhotr_LostFocus(object sender, EventArgs e)
        {
            this.TXTGhotr.BackColor = Color.White;
        }
        public void TXTGhotr_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.TXTGhotr.Focused)
                {
                    // Keeps X at half the diameter: "5" becomes 2.5 and is shown as "2/5". TXTX is
                    // not focused here, so its TextChanged handler neither writes back nor
                    // refreshes; the model picks up the new X at the next RefreshLables, such as
                    // on OK.
                    this.TXTX.Text = (Utilities.ParseToDecimal(this.TXTGhotr.Text.Replace("/", "."), 0M, 3) / 2M).ToString().Replace(".", "/");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void BTNOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Refreshes first so _cls holds the current box values before Mohit and Masahat
                // are checked.
                this.RefreshLables();
                // If either result is not positive, the dialog stays open and focus goes to the
                // first empty field found, checking X, then the visible Y, then the visible Z,
                // then the count.
                if ((this._cls.Mohit <= 0M) || (this._cls.Masahat <= 0M))
                {
                    MessageBox.Show(Utilities.GetTranslate("مشخصات وارد شده معتبر نمیباشد "), Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    if (this._cls.X == 0M)
                    {
                        this.TXTX.Focus();
                    }
                    else if ((this.TXTY.Enabled && this.TXTY.Visible) && (this._cls.Y <= 0M))
                    {
                        this.TXTY.Focus();
                    }
                    else if ((this.TXTZ.Enabled && this.TXTZ.Visible) && (this._cls.Z <= 0M))
                    {
                        this.TXTZ.Focus();
                    }
                    else if ((this.TXTCount.Enabled && this.TXTCount.Visible) && (this._cls.Count <= 0M))
                    {
                        this.TXTCount.Focus();
                    }
                }
                else
                {
                    // Closing runs FRMAbadDetail_FormClosed, which disposes the form; the caller
                    // still keeps its reference to CurrentItem.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTY_GotFocus(object sender, EventArgs e)
        {
            try
            {
                this.TXTY.SelectAll();
                this.TXTY.BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTY_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The value must parse to a positive number before Enter moves on; the key press
                // is then suppressed so no beep or newline follows.
                if ((e.KeyCode == Keys.Return) & (Utilities.ParseToDouble(this.TXTY.Text.Replace("/", "."), 0.0, 3) > 0.0))
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    // Focus goes forward from Y to Z when Z is in use, then to the count, and
                    // otherwise to the next tab stop.
                    if (this.TXTZ.Enabled & this.TXTZ.Visible)
                    {
                        this.TXTZ.Focus();
                    }
                    else if (this.TXTCount.Enabled & this.TXTCount.Visible)
                    {
                        this.TXTCount.Focus();
                    }
                    else
                    {
                        SendKeys.Send("{Tab}");
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTY_LostFocus(object sender, EventArgs e)
        {
            this.TXTY.BackColor = Color.White;
        }
        public void TXTY_TextChanged(object sender, EventArgs e)
        {
            // Only typing by the user refreshes here; text set in code leaves the model as it is.
            if (this.TXTY.Focused)
            {
                this.RefreshLables();
            }
        }
        public void TXTZ_GotFocus(object sender, EventArgs e)
        {
            try
            {
                this.TXTZ.SelectAll();
                this.TXTZ.BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTZ_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Z must be positive before Enter moves focus on to the count.
                if ((e.KeyCode == Keys.Return) & (Utilities.ParseToDouble(this.TXTZ.Text.Replace("/", "."), 0.0, 3) > 0.0))
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    if (this.TXTCount.Enabled && this.TXTCount.Visible)
                    {
                        this.TXTCount.Focus();
                    }
                    else
                    {
                        SendKeys.Send("{Tab}");
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTZ_LostFocus(object sender, EventArgs e)
        {
            this.TXTZ.BackColor = Color.White;
        }
        public void TXTZ_TextChanged(object sender, EventArgs e)
        {
            if (this.TXTZ.Focused)
            {
                this.RefreshLables();
            }
        }
        public void TXTCount_GotFocus(object sender, EventArgs e)
        {
            try
            {
                this.TXTCount.SelectAll();
                this.TXTCount.BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTCount_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A positive count makes Enter press OK, which runs the full check.
                if ((e.KeyCode == Keys.Return) & (Conversion.Val(this.TXTCount.Text.Replace("/", ".")) > 0.0))
                {
                    this.BTNOK.PerformClick();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTCount_LostFocus(object sender, EventArgs e)
        {
            this.TXTCount.BackColor = Color.White;
        }
        public void TXTCount_TextChanged(object sender, EventArgs e)
        {
            // There is no focus check here, so a count set in code, from the constructor or Load,
            // also refreshes the model.
            this.RefreshLables();
        }
        /// <summary>
        /// KeyPreview is on, so the form sees these keys before the focused control. F5 presses OK,
        /// Escape presses Cancel, and every other key goes to KeyManagment. An exception after the
        /// await is still caught by this try block.
        /// </summary>
        public async void FRMAbadDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        this.BTNOK.PerformClick();
                        break;

                    case Keys.Escape:
                        this.BTNCancel.PerformClick();
                        break;

                    default:
                        await new KeyManagment(base.ContextGuid, this, 0).PressAsync(e);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void FRMAbadDetail_Load(object sender, EventArgs e)
        {
            try
            {
                // A count that is zero or cannot be parsed becomes "1". That assignment triggers
                // TXTCount_TextChanged and a refresh.
                if (Utilities.ParseToDouble(this.TXTCount.Text.Replace("/", "."), 0.0, 3) == 0.0)
                {
                    this.TXTCount.Text = "1";
                }
                if (this.CMBShapeType.SelectedIndex == -1)
                {
                    // With no shape selected, the default is Rectangular (index 0). The resulting
                    // SelectedIndexChanged shows the Y box before the explicit refresh below.
                    this.ShapeType = Shape.Rectangular;
                }
                this.RefreshLables();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTMohit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The result boxes are read-only, so Enter only tabs past them.
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTMasahat_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void BTNCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Leaves _cls as it was last refreshed; the caller must check DialogResult before
                // using CurrentItem.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Puts the form into the business object and takes the computed results back out.
        /// </summary>
        private void RefreshLables()
        {
            try
            {
                if (this._cls == null)
                {
                    // Creates a fresh item when none was given, so a later CurrentItem call
                    // returns this object.
                    this._cls = new AbadDetBusiness(base.ContextGuid);
                }
                this._cls.ShapeType = this.ShapeType;
                this._cls.X = Utilities.ParseToDecimal(this.TXTX.Text.Replace("/", "."), 0M, 3);
                // Y and Z are parsed even when their boxes are hidden or disabled, so a value left
                // over from another shape still reaches the model.
                this._cls.Y = Utilities.ParseToDecimal(this.TXTY.Text.Replace("/", "."), 0M, 3);
                this._cls.Z = Utilities.ParseToDecimal(this.TXTZ.Text.Replace("/", "."), 0M, 3);
                this._cls.Count = Utilities.ParseToDecimal(this.TXTCount.Text.Replace("/", "."), 0M, 3);
                // Description, Mohit and Masahat are computed by _cls from the values set just
                // above, so the assignments must run first.
                this.TXTDescription.Text = this._cls.GetDescription();
                this.TXTMohit.Text = this._cls.Mohit.ToString().Replace(".", "/");
                this.TXTMasahat.Text = this._cls.Masahat.ToString().Replace(".", "/");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        // Properties
        public Shape ShapeType
        {
            get
            {
                try
                {
                    // Index order matches the combo items: 0 is Rectangular, 1 is Circle and 2 is
                    // RectangularSolid. Any other index, including -1 for no selection, falls
                    // through to Sphere.
                    switch (this.CMBShapeType.SelectedIndex)
                    {
                        case 0:
                            return Shape.Rectangular;

                        case 1:
                            return Shape.Circle;

                        case 2:
                            return Shape.RectangularSolid;
                    }
                    return Shape.Sphere;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
                // If reading the combo fails, the getter returns the same Sphere fallback.
                return Shape.Sphere;
            }
            set
            {
                try
                {
                    // Only Rectangular, Circle and RectangularSolid change the selection. Any other
                    // value leaves the combo as it is.
                    switch (value)
                    {
                        case Shape.Rectangular:
                            // Assigning an index that differs from the current one raises
                            // SelectedIndexChanged, which lays out the fields for the new shape.
                            this.CMBShapeType.SelectedIndex = 0;
                            break;

                        case Shape.Circle:
                            this.CMBShapeType.SelectedIndex = 1;
                            break;

                        case Shape.RectangularSolid:
                            this.CMBShapeType.SelectedIndex = 2;
                            break;
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
        /// <summary>
        /// True once either the base form reports disposal or this form's Dispose has run.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || this._isDisposed;
        /// <summary>
        /// Returns the object the dialog edited, so the caller can read its values after OK.
        /// </summary>
        public AbadDetBusiness CurrentItem => this._cls;
    }
}
