/*
 * Turns key presses into application behaviour. PressAsync handles shortcuts: F12 opens the
 * calculator, and Alt+S loads the record numbered SanadNo and shows it in a modal frmSanadNew
 * owned by Owner. Action maps a key to an ENAction value for the caller to act on.
 * TXTCode_KeyPressAsync makes Enter move focus instead of typing a character. Owner and SanadNo
 * are fixed at construction.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Business;
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using AccountingUi.Setting.ApllicationSettings;
using AccountingUi.SanadUi;

namespace AccountingUi.Setting.Key.Key;

public class KeyManagment : IHasContext
{
    private readonly IWin32Window Owner;
    /// <summary>
    /// The default of zero turns off the Alt+S shortcut, because PressAsync needs a positive
    /// number.
    /// </summary>
    public int SanadNo { get; private set; }
    public string ContextGuid { get; set; }
    #region Constructor

    public KeyManagment(string contextGuid, IWin32Window owner, int sanadNo = 0)
    {
        Owner = owner;
        ContextGuid = contextGuid;
        SanadNo = sanadNo;
    }

    #endregion

    #region Methods

    public async Task PressAsync(KeyEventArgs k)
    {
        try
        {
            if (k.KeyCode == Keys.F12)
            {
               Calc.show(ContextGuid, Owner);
                return;
            }

            if (k.KeyCode == Keys.S && k.Alt && SanadNo > 0)
            {
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo);
                // If no record exists for the number, nothing is shown.
                if (sanad == null) return;
                var frm = new frmSanadNew(ContextGuid, sanad);
                frm.ShowDialog(Owner);
            }

        }
        catch (Exception e)
        {
            // Errors from loading or from the dialog are logged and swallowed, so awaiting callers
            // never see them.
            Serilog.Log.Error(e, "");
        }
    }

    /// <summary>
    /// A product code box: Enter moves on to the next box (the quantity) instead of a new line.
    /// </summary>
    public static Task TXTCode_KeyPressAsync(object sender, KeyPressEventArgs e, Control next)
    {
        if (e.KeyChar == (char)Keys.Return)
        {
            e.Handled = true;
            next?.Focus();
        }
        // The work is synchronous, so the method returns an already completed task.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Delete and P count only with Control held, and the other keys match whatever modifiers are
    /// down. For example, Ctrl+P gives Print, while plain P falls to None, as does any unmapped
    /// key.
    /// </summary>
    public static ENAction Action(KeyEventArgs k)
    {
        try
        {
            switch (k.KeyCode)
            {
                case Keys.Insert: return ENAction.Insert;
                case Keys.F7: return ENAction.Confirm;
                case Keys.Delete when k.Control:
                    return ENAction.Delete;
                case Keys.P when k.Control:
                    return ENAction.Print;
                case Keys.F5:
                    return ENAction.DefaultSelect;
                case Keys.Escape:
                    return ENAction.Release;
                case Keys.F3:
                    return ENAction.Search;
                default: return ENAction.None;

            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
            return ENAction.None;
        }
    }

    #endregion
}
