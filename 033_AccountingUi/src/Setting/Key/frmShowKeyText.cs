/*
 * A fixed tool window that shows the text passed to its constructor in a read-only multiline box.
 * The text waits in _keyText until Load copies it into the box, and Escape closes the window.
 * Dispose is guarded by _isDisposed, so it runs its cleanup once.
 */
using System;
using System.Windows.Forms;
using FormCustom.Cache;

namespace AccountingUi.Setting.Key;

public partial class FrmShowKeyText : CacheBaseForm
{
    #region Fields
    private string _keyText;
    #endregion

    #region Dispose
    private bool _isDisposed;
    /// <summary>
    /// True once this class's Dispose has run, or when the base form reports that it is disposed.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Repeated Dispose calls return here and do nothing.
            if (_isDisposed) return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }

    }
    #endregion

    #region Constructor
    public FrmShowKeyText(string contextGuid, string textToShow = "") : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            // If the text is omitted, Load shows an empty box.
            _keyText = textToShow;

        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
    #endregion

    #region Event Handlers
    private void FrmShowKeyText_Load(object sender, EventArgs e)
    {
        txtPublicKey.Text = _keyText;
    }

    private void FrmShowKeyText_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void FrmShowKeyText_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }
    #endregion
}
