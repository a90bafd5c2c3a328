/*
 * Turns key presses into work for a form: PressAsync handles two shortcuts itself, and the static
 * Action maps other keys to ENAction values for the caller. F12 calls Calc.show with the owner
 * window. Alt+S loads the current SanadNo through SanadBusiness and shows it in frmSanadNew as a
 * modal dialog over that owner.
 */
using AccountingUi.Setting.ApllicationSettings;
using AccountingUi.SanadUi;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Key.Key;

public class KeyManagment(
    string contextGuid, IWin32Window owner, int sanadNo = 0) :  IHasContext
{
    readonly IWin32Window Owner = owner;
    public int SanadNo { get; private set; } = sanadNo;

    /// <summary>
    /// F12 is checked first and returns at once. Alt+S acts only when SanadNo is above zero, so the
    /// default of 0 turns it off. A null lookup result does nothing, and any exception, including
    /// one from the await, is logged rather than rethrown.
    /// </summary>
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
                if (sanad == null)
                {
                    return;
                }

                var frn = new frmSanadNew(ContextGuid, sanad);
                frn.ShowDialog(Owner);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

        
    }
    /// <summary>
    /// Ctrl-guarded cases match only with Ctrl held. So Ctrl+P gives Print, but plain P falls to
    /// default and gives None.
    /// </summary>
    public static ENAction Action(KeyEventArgs k)
    {
        try
        {
            switch (k.KeyCode)
            {
                case Keys.Insert:
                    return ENAction.New;
                case Keys.F7:
                    return ENAction.Save;
                case Keys.Delete when k.Control:
                    return ENAction.Delete;
                case Keys.P when k.Control:
                    return ENAction.Print;
                case Keys.F5:
                    return ENAction.ReNew;
                case Keys.Escape:
                    return ENAction.Cancel;
                case Keys.F3:
                    return ENAction.Search;
                default:
                    return ENAction.None;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            return ENAction.None;
        }
    }
    public string ContextGuid { get; set; } = contextGuid;
}
