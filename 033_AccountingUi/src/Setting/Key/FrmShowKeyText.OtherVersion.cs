using System;
using System.Windows.Forms;
using Serilog;
using FormCustom.Cache;

namespace AccountingUi.Setting.Key;

public partial class FrmShowKeyText : CacheBaseForm
{
    private readonly string _keyText;

    // Flag to prevent access to disposed members
    private bool _isDisposed;
    // Expose a read-only property to check disposal state
    public new bool IsDisposed => _isDisposed || base.IsDisposed;
    // Override Dispose method to ensure proper cleanup
    protected override void Dispose(bool disposing)
    {
        try
        {
            // FormClosed calls Dispose, and the normal dispose path can run again later; the flag
            // makes the second call do nothing.
            if (_isDisposed)
                return;

            _isDisposed = true;

            // Dispose of any resources that need to be disposed
            components?.Dispose();

            // Call the base class's Dispose method
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public FrmShowKeyText(string contextGuid,string textToShow = "") : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            // The text is assigned in Load, not here, so a failure in InitializeComponent cannot
            // leave a half-built text box holding it.
            _keyText = textToShow;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FrmShowKeyText_Load(object sender, EventArgs e)
    {
        txtPublicKey.Text = _keyText;
    }

    private void FrmShowKeyText_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // KeyPreview lets Escape close the dialog even while focus is in the read-only text
            // box.
            if (e.KeyCode == Keys.Escape)
                Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FrmShowKeyText_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }
}
