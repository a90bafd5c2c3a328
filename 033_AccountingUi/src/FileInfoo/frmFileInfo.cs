/*
 * Lists and edits the files attached to an IFileAttachment entity, which is either a treasury line
 * or a product. Each factory loads the saved files and builds the form. The grid shows the saved
 * files merged with the entity's AddedFiles, minus its RemovedFiles. The add, edit and remove
 * handlers record changes through AddFileAsync or RemoveFileAsync and then rebuild the grid from
 * Files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using FormCustom;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.FileInfoo;

/// <summary>
/// The files attached to a treasury line (cash, transfer, cheque) or a product: the saved ones and those added
/// in this session, less those removed. New files and edits go through frmFileInfoManage; the
/// line keeps the additions and removals until its document is saved. Written from its callers
/// (frmCheque, frmHavale) and BaseKhazaneDetail's file members.
/// </summary>
public class frmFileInfo : AccountingBaseForm
{
    private readonly IFileAttachment _detail;
    private readonly List<FileInfoBusiness> _saved;
    private readonly DataGridView _grid = new()
    {
        Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, MultiSelect = false,
        SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
    };

    public static async Task<frmFileInfo> GetKhazaneFactoryAsync(string contextGuid, BaseKhazaneDetail detail)
    {
        // A null result becomes an empty list, so Files never concatenates null.
        var saved = await FileInfoBusiness.GetAsync(contextGuid, detail.Guid, detail.Part, justFromCache: false);
        return new frmFileInfo(contextGuid, detail, saved ?? new List<FileInfoBusiness>());
    }

    /// <summary>The files attached to a product (the public-info page's attach picture); the product keeps the changes until it is saved.</summary>
    public static async Task<frmFileInfo> GetProductFactoryAsync(string contextGuid, ProductBusiness product)
    {
        var saved = await FileInfoBusiness.GetAsync(contextGuid, product.Guid, product.Part, justFromCache: false);
        return new frmFileInfo(contextGuid, product, saved ?? new List<FileInfoBusiness>());
    }

    /// <summary>
    /// The constructor is private, so instances come only from the factories, which load the saved
    /// files first.
    /// </summary>
    private frmFileInfo(string contextGuid, IFileAttachment detail, List<FileInfoBusiness> saved) : base(contextGuid)
    {
        _detail = detail;
        _saved = saved;
        Text = Utilities.GetTranslate("فایل های پیوست");
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new System.Drawing.Size(560, 320);
        _grid.Columns.Add("Title", Utilities.GetTranslate("عنوان"));
        _grid.Columns.Add("FileName", Utilities.GetTranslate("نام فایل"));
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
        buttons.Controls.Add(MakeButton("افزودن", BtnAdd_Click));
        buttons.Controls.Add(MakeButton("ویرایش", BtnEdit_Click));
        buttons.Controls.Add(MakeButton("حذف", BtnRemove_Click));
        buttons.Controls.Add(MakeButton("خروج", (_, _) => Close()));
        // Double-clicking a cell runs the same handler as the edit button.
        _grid.CellDoubleClick += BtnEdit_Click;
        Controls.Add(_grid);
        Controls.Add(buttons);
        FillGrid();
    }

    private static Button MakeButton(string text, EventHandler click)
    {
        var b = new Button { Text = Utilities.GetTranslate(text), AutoSize = true };
        b.Click += click;
        return b;
    }

    /// <summary>
    /// Saved files come first, then the session's additions. Any file whose Guid is in RemovedFiles
    /// is dropped, and for a repeated Guid the last entry wins. For example, with A and B saved, B
    /// re-added after an edit and A removed, the grid shows a single B.
    /// </summary>
    private IEnumerable<FileInfoBusiness> Files =>
        _saved.Concat(_detail.AddedFiles).Where(f => !_detail.RemovedFiles.Any(r => r.Guid == f.Guid))
            .GroupBy(f => f.Guid).Select(g => g.Last());

    /// <summary>
    /// The Tag is set in FillGrid. This is null when there is no current row.
    /// </summary>
    private FileInfoBusiness Selected => _grid.CurrentRow?.Tag as FileInfoBusiness;

    private void FillGrid()
    {
        // The grid is rebuilt in full after every change, because Files is recomputed from the
        // entity's lists.
        _grid.Rows.Clear();
        foreach (var file in Files)
        {
            var i = _grid.Rows.Add(file.Title, file.FileName);
            _grid.Rows[i].Tag = file;
        }
    }

    /// <summary>
    /// The handler is async void, so every exception is caught and logged here instead of escaping
    /// to the message loop.
    /// </summary>
    private async void BtnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            // The new file is bound to the entity's Guid and Part before the dialog edits it.
            var file = new FileInfoBusiness(ContextGuid) { EntityGuid = _detail.Guid, Part = _detail.Part };
            using var frm = new frmFileInfoManage(ContextGuid, file);
            // A cancelled dialog leaves the entity untouched.
            if (frm.ShowDialog(this) != DialogResult.OK) return;
            await _detail.AddFileAsync(file);
            FillGrid();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void BtnEdit_Click(object sender, EventArgs e)
    {
        try
        {
            var file = Selected;
            if (file == null) return;
            using var frm = new frmFileInfoManage(ContextGuid, file);
            if (frm.ShowDialog(this) != DialogResult.OK) return;
            // A saved file edited for the first time is added to AddedFiles, so the change is kept
            // until the entity is saved. A file already in that list was edited in place and is
            // not added again.
            if (!_detail.AddedFiles.Contains(file))
                await _detail.AddFileAsync(file);
            FillGrid();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void BtnRemove_Click(object sender, EventArgs e)
    {
        try
        {
            var file = Selected;
            if (file == null) return;
            // No is the default button, so pressing Enter does not remove the file.
            if (MessageBox.Show(this, Utilities.GetTranslate("مایل به حذف فایل جاری هستید ؟"), Utilities.GetTranslate("هشدار"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            await _detail.RemoveFileAsync(file);
            FillGrid();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
