/*
 * Holds one shortcut definition: the form it belongs to, its key code, function text, colours,
 * image and flags, tied to a cashier by CashierGuid. It has no behaviour of its own. Every member
 * is plain get/set storage behind IShortCut, and only Status starts with a value other than its
 * type's default.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace PacketParser.Entities
{
  public class WebShortCut:IShortCut
  {
    #region Implementation of IHasGuid

    /// <inheritdoc />
    public Guid Guid { get; set; }

    #endregion

    #region Implementation of IHasModified

    /// <inheritdoc />
    public DateTime Modified { get; set; }

    #endregion

    #region Implementation of IShortCut

    /// <inheritdoc />
    public string FormName { get; set; }

    /// <inheritdoc />
    public string Name { get; set; }

    /// <inheritdoc />
    public int ShortCutKey { get; set; }

    /// <inheritdoc />
    public string Func { get; set; }

    /// <inheritdoc />
    public Guid CashierGuid { get; set; }

    /// <inheritdoc />
    public string Description { get; set; }

    /// <inheritdoc />
    public string BackColor { get; set; }

    /// <inheritdoc />
    public string ForeColor { get; set; }

    /// <inheritdoc />
    public string ImageSrc { get; set; }

    /// <inheritdoc />
    public bool Enable { get; set; }

    /// <inheritdoc />
    public bool Visable { get; set; }

    /// <inheritdoc />
    public short SubItems { get; set; }

    /// <summary>
    /// Starts true because of this initializer; DefaultValue on Status is only metadata and assigns
    /// nothing.
    /// </summary>
    bool _status = true;

    [System.ComponentModel.DefaultValue(true)]
    public bool Status { get => _status; set => _status = value; }


    #endregion
  }
}
