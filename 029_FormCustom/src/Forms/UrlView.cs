/*
 * Stores a URL, validates it asynchronously and exposes the result as an online flag, an error
 * message and a status label; SetUrlAsync is the only code here that changes them.
 */
using System;
using System.Threading.Tasks;

namespace FormCustom.Forms;

public partial class UrlView
{
    #region Property

    private string url;

    public string UrlCheckError { get; private set; }

    public string Url => this.url;

    public async Task SetUrlAsync(string value)
    {
        try
        {
            // The URL is kept even when validation fails or throws, and any exception marks the
            // entry offline.
            this.url = value;
            var errors = await FrmUrlBuilder.CheckUrlValidationAsync(this.Url);
            this.UrlCheckError = errors.GetErrorMessage();
            if (errors.HasError)
            {
                this.IsOnline = false;
            }
            else
            {
                this.IsOnline = true;
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
            this.IsOnline = false;
        }
    }

    public int Ordinal { get; set; }

    public bool IsOnline { get; private set; }

    /// <summary>
    /// Follows IsOnline, so it reflects the latest SetUrlAsync outcome.
    /// </summary>
    public string StatusConects
    {
        get
        {
            if (!this.IsOnline)
            {
                return "آفلاین";
            }

            return "آنلاین";
        }
    }

    #endregion
}
