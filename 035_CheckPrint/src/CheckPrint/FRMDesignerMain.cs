/*
 * Lists the stored cheque templates and shows the selected one's name and leaf picture, working
 * through the static DAL store. Load fills the list, and selecting a template reads its details
 * from DAL. Adding or deleting a template writes through DAL and then refills the list so it
 * mirrors the store.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FormCustom.Cache;
using Serilog;

namespace CheckPrint;

/// <summary>
/// The cheque templates (طراحی چک): each template's name and the picture of its cheque leaf. New adds one from a
/// name and a picture file, Delete removes the selected one, Design opens the cheque layout with sample values, and
/// Clear payees forgets the payees printed before.
/// </summary>
public class FRMDesignerMain : CacheBaseForm
{
    private readonly ListBox LSTTemplates;
    private readonly PictureBox PICLeaf;
    private readonly TextBox TXTName;

    public FRMDesignerMain(string contextGuid) : base(contextGuid)
    {
        Text = PacketParser.Utilities.GetTranslate("طراحی چک");
        RightToLeft = RightToLeft.Yes;
        RightToLeftLayout = true;
        Size = new System.Drawing.Size(700, 420);
        KeyPreview = true;

        // With ValueMember set to ID, SelectedValue is the template's int ID, which ShowSelected
        // and DeleteTemplate test with a pattern match.
        LSTTemplates = new ListBox { Dock = DockStyle.Right, Width = 220, DisplayMember = "Name", ValueMember = "ID" };
        LSTTemplates.SelectedIndexChanged += (s, e) => ShowSelected();
        PICLeaf = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        TXTName = new TextBox { Dock = DockStyle.Top };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        var btnNew = NewButton("جدید");
        var btnDelete = NewButton("حذف");
        var btnDesign = NewButton("طراحی");
        var btnResetDarVajhe = NewButton("پاک کردن در وجه ها", 140);
        btnNew.Click += (s, e) => AddTemplate();
        btnDelete.Click += (s, e) => DeleteTemplate();
        // The designer opens through a new CLSPrit for this form's context, regardless of which
        // template is selected.
        btnDesign.Click += (s, e) => new CLSPrit(ContextGuid).Design();
        btnResetDarVajhe.Click += (s, e) =>
        {
            if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("در وجه های ثبت شده پاک شوند؟"), Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                DAL.ResetDarVajhe();
        };
        buttons.Controls.AddRange(new Control[] { btnNew, btnDelete, btnDesign, btnResetDarVajhe });
        Controls.Add(PICLeaf);
        // Docked controls are laid out from the last added to the first. The button bar takes the
        // full bottom, the list the right side, the name box the top of what remains, and the
        // picture fills the rest.
        Controls.Add(TXTName);
        Controls.Add(LSTTemplates);
        Controls.Add(buttons);
        KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        Load += (s, e) => LoadTemplates();
    }

    private static Button NewButton(string text, int width = 100)
        => new Button { Text = PacketParser.Utilities.GetTranslate(text), Width = width };

    private void LoadTemplates()
    {
        try
        {
            // Rows marked Deleted are skipped because reading their fields throws. The list is
            // bound to a projected copy, so it must be reloaded after any change to the table.
            LSTTemplates.DataSource = DAL.DS.CheckTemplate.Where(q => q.RowState != System.Data.DataRowState.Deleted)
                .Select(q => new { q.ID, q.Name }).ToList();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void ShowSelected()
    {
        try
        {
            // When nothing is selected, or the value is not an int, the name box and picture keep
            // what they showed.
            if (!(LSTTemplates.SelectedValue is int id))
                return;
            var str = DAL.getInfo(id);
            // An Id of 0 from getInfo is treated as no template found, which clears the name.
            TXTName.Text = str.Id == 0 ? "" : str.Name;
            // A null or zero-length picture clears the box instead of reading IMG.
            PICLeaf.Image = str.Pic == null || str.Pic.Length == 0 ? null : str.IMG;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void AddTemplate()
    {
        try
        {
            // A blank name stops here, before the file dialog opens; a valid name is stored
            // trimmed.
            if (string.IsNullOrWhiteSpace(TXTName.Text))
            {
                MessageBox.Show(this, PacketParser.Utilities.GetTranslate("نام چک را وارد کنید"));
                return;
            }
            using var dialog = new OpenFileDialog { Filter = "Image|*.jpg;*.jpeg;*.png;*.bmp" };
            if (dialog.ShowDialog(this) != DialogResult.OK || !File.Exists(dialog.FileName))
                return;
            // The new template starts with an empty layout string, and the picture is stored as
            // the bytes that DAL.IMGToBinary returns for the chosen file.
            DAL.Add(new STRCheckPrint { Name = TXTName.Text.Trim(), RPT = "", Pic = DAL.IMGToBinary(dialog.FileName) });
            LoadTemplates();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void DeleteTemplate()
    {
        try
        {
            if (!(LSTTemplates.SelectedValue is int id))
                return;
            if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("چک انتخاب شده حذف شود؟"), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            DAL.Delete(id);
            // The picture is cleared here because the deleted template may still be on show after
            // the list is refilled.
            PICLeaf.Image = null;
            LoadTemplates();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
