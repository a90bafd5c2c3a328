/*
 * Shows a window filled with an account tree control. When the form loads, it fetches the whole
 * account tree and every accounting tafsil with an empty filter, then passes both, together with
 * the tree type, to the control. Escape closes the window.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.UC.Tree.AccountTree;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Hesab.Forms.Tree
{
    /// <summary>
    /// The account tree (درختواره حساب ها): account types, general, ledger and detail accounts in one tree, the
    /// detail accounts under their ledger account or, for KolMoeinTafsilGroupTafsil, under their detail group.
    /// </summary>
    public class frmHesabTree : CacheBaseForm
    {
        private readonly EnAccountTreeType _type;
        /// <summary>
        /// Fills the whole form once the constructor adds it; it stays empty until InitAsync runs
        /// on Load.
        /// </summary>
        private readonly UcAccountTree ucTree = new UcAccountTree { Dock = DockStyle.Fill };

        public IMenuAccess Access { get; }

        public frmHesabTree(string contextGuid, EnAccountTreeType type, IMenuAccess access) : base(contextGuid)
        {
            _type = type;
            Access = access;
            AccountingUi.UC.ListFormParts.SetLook(this, PacketParser.Utilities.GetDisplay(type), 700, 600, centerParent: false);
            Controls.Add(ucTree);
            // Any failure in the two lookups or in InitAsync is logged here, and the tree is then
            // left unfilled.
            Load += async (s, e) =>
            {
                try
                {
                    var tree = await GlobalReportBusiness.GetAllAccountTreeAsync(ContextGuid, Token);
                    var tafsils = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, new TafsilFilter(), Token);
                    // Runs only after both awaits finish, so the control gets the tree and the
                    // tafsils together.
                    await ucTree.InitAsync(ContextGuid, _type, tree, tafsils);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            };
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }
    }
}
