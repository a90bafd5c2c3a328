/*
 * Edits one person record and lets the operator save it. The lookup lists for departments, titles,
 * eisar and gender labels are loaded into the form's controls. The edited entity ClsPerson is
 * validated and saved on accept. The form also keeps a grid of the person's per-device hardware
 * codes, picks and copies a photo, and sets the user name and password, which changes the
 * generated URL query string. The handlers share _loadDataToken: each one cancels the source in
 * use and makes a new one before it starts a reload. FDFace.FileName is the only link between the
 * picture picker and SavePicture, which runs when accept is pressed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BehComponents;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Attendance;
using FormCustom;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using Serilog;
using TimeAttendance.ValidatorAttribute.DALNENORPerson;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Departments;
using TimeAttendanceUI.Forms.HardwareCode;
using TimeAttendanceUI.Forms.Person.Eisar;
using TimeAttendanceUI.Forms.Person.Group;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Person
{
    public partial class FrmPersonel : BaseForm
    {
        /// <summary>
        /// Fetches every department and adds one extra item with Guid.Empty. All items are then
        /// ordered by name and bound through DepartmanbindingSource. If anything throws, the error
        /// is logged and the binding source keeps its previous data.
        /// </summary>
        private async Task LoadDataDepartmentAsync(CancellationToken token)
        {
            try
            {
                var lst = (await AttDepartmentBusiness.GetAllAsync(ContextGuid, true, token)).ToList();

                // The Guid.Empty item gives the department combo a matching entry for a person
                // whose department guid is empty.
                lst.Add(new AttDepartmentBusiness(ContextGuid) { Name = "[نامشخص]", Guid = Guid.Empty });

                // Sorting happens after the extra item is added, so that item takes its place by
                // name among the real departments.
                DepartmanbindingSource.DataSource = lst?.OrderBy(q => q.Name).ToSortableBindingList(token);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        /// <summary>
        /// The empty string is passed to SelectAllAsync. On failure the title combo keeps whatever
        /// source it had.
        /// </summary>
        private async Task LoaddataTitleAsync(CancellationToken token)
        {
            try
            {
                CMBTitle.DataSource = await PersonTitle.SelectAllAsync(ContextGuid, "", token);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async Task LoadDataEisarAsync(CancellationToken token)
        {
            try
            {
                // Unlike the title list, this call passes "-----" as its text argument.
                CmbEisar.DataSource = await Per_Eisar.SelectAllAsync(ContextGuid, "-----", token);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        /// <summary>
        /// Sets the two gender controls' Text from trDictionary. If a key is missing, that control
        /// keeps its current text.
        /// </summary>
        private void LoadDataJensiat()
        {
            try
            {
                if (trDictionary.TryGetValue("[مرد]", out var strMale))
                {
                    CmbMale1.Text = strMale;
                }

                if (trDictionary.TryGetValue("[زن]", out var strFamle))
                {
                    CmbFamle.Text = strFamle;
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            // Returns early when the button is disabled or hidden. This also stops the F5
            // shortcut, which reaches this handler through PerformClick.
            if (!BtnAccept.Enabled || !BtnAccept.Visible)
            {
                return;
            }

            // GetData runs before validation, and the validation then receives ClsPerson.
            GetData();

            // Cancels any load still running, so a stale reload cannot finish against this save.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;

            var checkResult = await PersonCheckValidation.CheckValidationAsync(ContextGuid, ClsPerson, true, token);

            // The validation result has three outcomes. Cancel closes the form with a Cancel
            // result. Any result other than Yes leaves the form open for edits. Only Yes goes on
            // to save.
            if (checkResult == DialogResult.Cancel)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            if (checkResult != DialogResult.Yes)
            {
                return;
            }

            // The picture is copied first, so ClsPerson.PicPath already points at the new copy
            // when the record is saved.
            SavePicture();
            // The status is reset to NONE on every save, so each saved record carries that value.
            ClsPerson.sentToServerStatus = ServerStatusForClient.NONE;
            if (await ClsPerson.SaveAsync(token))
            {
                DialogResult = DialogResult.OK;
                Close();
                Utility.MessageBoxShowByNotif(true, NotificationEnum.INFORMATION, "[اطلاعات با موفقیت ثبت شد]");
            }
            else
            {
                // When the save fails, the form stays open, the accept button is enabled again and
                // focus returns to the personnel code.
                BtnAccept.Enabled = true;
                numCodePersonel.Focus();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void FRMPersonel_KeyDown(object sender, KeyEventArgs e)
        {
            // Each handled key sets e.Handled so the default key processing does not run as well.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true;
                    // Return acts like Tab. Focus moves forward through tab stops, into nested
                    // containers, and wraps at the end.
                    SelectNextControl(ActiveControl, true, true, true, true);
                    break;

                case Keys.F5:
                    e.Handled = true;
                    BtnAccept.PerformClick();
                    break;

                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case Keys.Insert:
                    e.Handled = true;
                    BtnSelectDeviceCode.PerformClick();
                    break;
                case Keys.F12:
                    e.Handled = true;
                    // The calculator form is shown and awaited, and the using block disposes it
                    // after it closes.
                    using (var frm = new FrmCalc(ContextGuid))
                    {
                        await frm.ShowAsync(this);
                    }

                    break;
            }
        }

        /// <summary>
        /// Rebuilt on every read from the DG_DeviceID column, one entry per grid row. For example,
        /// rows holding 3 and 7 give [3, 7]. A cell that is null or not a short stops the loop: the
        /// error is logged and only the ids read so far are returned.
        /// </summary>
        private List<short> LstIdDevice
        {
            get
            {
                var list = new List<short>();
                try
                {
                    for (var i = 0; i < DGridHardwareCodes.RowCount; i++)
                    {
                        list.Add(short.Parse(DGridHardwareCodes[DG_DeviceID.Index, i].Value.ToString()));
                    }
                }
                catch (Exception exception)
                {
                    exception.StartLog();
                }

                return list;
            }
        }

        public Font FontFrm { get; private set; }

        public AttDepartmentBusiness CurrentDepartment { get; private set; }

        /// <summary>
        /// Selects all text and paints the box yellow while it has focus. textBoxX1_Leave paints it
        /// white again. If the sender is not a TextBox, the cast throws and the error is logged.
        /// </summary>
        private void TxtNameFather_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).SelectAll();
                ((TextBox)sender).BackColor = Color.Yellow;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void textBoxX1_Leave(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = Color.White;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void BtnSelectDeviceCode_Click(object sender, EventArgs e)
        {
            try
            {
                // A hardware code needs the person's Id, so the person must be saved (Id > 0)
                // before a code can be assigned.
                if (ClsPerson == null || ClsPerson.Id <= 0)
                {
                    MessageBoxFarsi.Show("ابتدا شخص را تعریف و ذخیره کنید . سپس جهت اختصاص کد سخت افزاری اقدام کنید");
                    return;
                }

                // The device ids already in the grid are passed to the list dialog.
                var frm = new FrmHardwareCodeList(ContextGuid, ClsPerson, LstIdDevice);

                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    HardwareCodeCus HardwareCode = new HardwareCodeCus(ContextGuid)
                    {
                        DeviceId = frm.SelectedDeviceId,
                        PersonId = ClsPerson.Id,
                        HardwareCode = frm.SelectedHardwareCode
                    };

                    // Looks for an existing assignment of the same code on the same device.
                    // int.Parse throws on a non-numeric code. That error is logged at the catch,
                    // and the grid is not refreshed.
                    HardwareCodeCus Code =
                        await HardwareCodeCus.GetAsync_ByPersonNoDeviceId(ContextGuid,
                            int.Parse(frm.SelectedHardwareCode),
                            frm.SelectedDeviceId);

                    if (Code != null)
                    {
                        var personName = "";
                        // The current holder's name is used only in the prompt. It stays empty if
                        // that person is not found.
                        var personObj = await TimeAttendanceDAL.Dal.DALNENORPerson.Person.GetByPersonIdAsync(ContextGuid, Code.PersonId);
                        if (personObj != null)
                        {
                            personName = personObj.FullName;
                        }

                        if (DialogResult.Yes == FMessageBox.Show("کد سخت افزاری " + frm.SelectedHardwareCode +
                                                                 " قبلا به شخصی به نام " + personName +
                                                                 " اختصاص داده شده است.\r\n آیا ادامه می دهید؟",
                                "", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question)
                           )
                        {
                            // The new assignment is saved only if deleting the old one succeeded.
                            // If the operator answers No, nothing is saved.
                            if (await HardwareCodeCus.DeleteAsync(ContextGuid, frm.SelectedDeviceId,
                                frm.SelectedHardwareCode))
                            {
                                await HardwareCode.SaveAsync();
                            }
                        }
                    }
                    else
                    {
                        await HardwareCode.SaveAsync();
                    }
                }

                // The grid is refreshed whether or not the dialog returned OK.
                await FillGridHardwareCodesAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnDelDevCode_Click(object sender, EventArgs e)
        {
            // Focus moves to the grid first, so the current row reflects what the operator sees.
            DGridHardwareCodes.Focus();

            if (DGridHardwareCodes.Rows.Count <= 0)
            {
                return;
            }

            if (!BtnDelDevCode.Visible || !BtnDelDevCode.Enabled)
            {
                return;
            }

            try
            {
                // Button2 is the default, so pressing Enter on the prompt answers No and nothing
                // is deleted.
                if (FMessageBox.Show(PacketParser.Utilities.GetTranslate("[برای حذف کردن مطمئن هستید؟]"),
                        PacketParser.Utilities.GetTranslate("[هشدار]"),
                        FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning,
                        FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                if (DGridHardwareCodes.CurrentRow != null)
                {
                    // The row's device id and code are read from the grid cells, so the delete
                    // works on the row that is selected at that moment.
                    short deviceId = short.Parse(DGridHardwareCodes.CurrentRow.Cells[DG_DeviceID.Index].Value.ToString());
                    string hardwareCode = DGridHardwareCodes.CurrentRow.Cells[DG_PersonNO.Index].Value.ToString();

                    await HardwareCodeCus.DeleteAsync(ContextGuid, deviceId, hardwareCode);
                    FillGridHardwareCodesAsync();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Returns true only when the file exists and Image.FromFile loads it. A missing file
        /// returns false without an error. A load failure is logged and also returns false.
        /// </summary>
        private bool LoadPicture(string fileName)
        {
            var result = false;
            try
            {
                if (File.Exists(fileName))
                {
                    PicPerson.SizeMode = PictureBoxSizeMode.StretchImage;
                    PicPerson.Image = Image.FromFile(fileName);
                    result = true;
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }

            return result;
        }

        private void LoadFromFilePic()
        {
            try
            {
                FDFace.Multiselect = false;
                FDFace.Filter = "*.JPG;*.GIF;*.PNG|*.JPG;*.GIF;*.PNG";
                // The previous name is remembered so that a rejected pick can be undone. This
                // matters because SavePicture later copies whatever FDFace.FileName holds.
                var previousFileName = FDFace.FileName;
                if (FDFace.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                FileInfo fn = new FileInfo(FDFace.FileName);
                // Files larger than 1,000,000 bytes are refused. For example, a 1,200,000-byte
                // file shows an error and the earlier file name comes back.
                if (fn.Length > 1000000)
                {
                    Utility.MessageBoxShowError("[اندازه فایل بیش از حد است.]", ContextGuid);
                    FDFace.FileName = previousFileName;
                    return;
                }

                if (!LoadPicture(FDFace.FileName))
                {
                    FDFace.FileName = previousFileName;
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void BTNMoreG_Click_1(object sender, EventArgs e)
        {
            try
            {
                CMBGroup.Focus();
                var frm = new FRMPersonGroupMain(ContextGuid, FontFrm, true);
                // -1 is the fallback when the group combo has no value that parses as a short.
                short id = -1;

                if (CMBGroup.SelectedValue != null)
                {
                    if (short.TryParse(CMBGroup.SelectedValue.ToString(), out short result))
                    {
                        id = result;
                    }
                }

                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // Only a positive ID from the dialog replaces the earlier selection. Otherwise
                    // the earlier group is selected again after the reload.
                    if (frm.ID > 0)
                    {
                        id = frm.ID;
                    }
                }

                _loadDataToken?.Cancel();
                // Here the old token source is also disposed before it is replaced.
                _loadDataToken?.Dispose();
                _loadDataToken = new CancellationTokenSource();

                await LoadDataGroupAsync(_loadDataToken.Token);

                // The saved id is selected again after the list reloads, because reloading
                // replaces the combo's data source.
                CMBGroup.SelectedValue = id;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void BTNMoreT_Click_1(object sender, EventArgs e)
        {
            try
            {
                CMBTitle.Focus();
                var frm = new FRMPersonTitleMain(ContextGuid, true, FontFrm);
                // With no title selected, -1 stands for "no title" until the dialog returns one.
                short id = -1;
                if (CMBTitle.SelectedValue != null)
                {
                    id = short.Parse(CMBTitle.SelectedValue.ToString() ?? string.Empty);
                }

                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // On OK, the dialog's selected row always replaces the earlier title, with no
                    // check of its value.
                    id = frm.SelectedRow.Id;
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                await LoaddataTitleAsync(token);

                CMBTitle.SelectedValue = id;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void BtnAddPic_Click(object sender, EventArgs e)
        {
            try
            {
                // Focus moves away from the picture area before the file dialog opens.
                TxtFamily.Focus();
                LoadFromFilePic();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void BtnDelPic_Click(object sender, EventArgs e)
        {
            try
            {
                TxtFamily.Focus();
                // Puts back the default image and clears both PicPath and FDFace.FileName. With an
                // empty file name, SavePicture creates the folder if needed and then returns
                // without copying.
                PicPerson.Image = Resources.people;
                ClsPerson.PicPath = "";
                FDFace.FileName = "";
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void FRMPersonel_Load(object sender, EventArgs e)
        {
            // BtnGetHardwareByDevice is hidden each time the form loads.
            BtnGetHardwareByDevice.Visible = false;

            try
            {
                numCodePersonel.Focus();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void BtnMoreEisar_Click(object sender, EventArgs e)
        {
            try
            {
                CmbEisar.Focus();
                // Here the fallback is 0, not the -1 used for groups and titles.
                short id = 0;
                var frm = new FRMEisarMain(ContextGuid, true);
                if (CmbEisar.SelectedValue != null)
                {
                    id = short.Parse(CmbEisar.SelectedValue.ToString());
                }

                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    id = frm.ID;
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                await LoadDataEisarAsync(token);

                CmbEisar.SelectedValue = id;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void BtnDelEisar_Click(object sender, EventArgs e)
        {
            try
            {
                CmbEisar.Focus();
                // Clears the eisar choice in the combo and in the entity together, so the two stay
                // in step.
                CmbEisar.SelectedValue = 0;
                ClsPerson.EisarId = 0;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void TxtCodePersonel_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Suppresses every key except top-row and numpad digits, Return, the four arrows,
                // Delete and Backspace. For example, pressing A is swallowed, while D5 or NumPad5
                // gets through.
                e.SuppressKeyPress = !((e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) ||
                                       (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                                       e.KeyCode == Keys.Return || e.KeyCode == Keys.Up ||
                                       e.KeyCode == Keys.Down ||
                                       e.KeyCode == Keys.Right || e.KeyCode == Keys.Left ||
                                       e.KeyCode == Keys.Delete ||
                                       e.KeyCode == Keys.Back);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void ChbBirth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The date control is enabled to match the checkbox. When it becomes enabled, its
                // text is set to ConstantValues.MinDateM converted by MiladiToCalture.
                FarsiDateBirthDay.Enabled = ChbBirth.Checked;
                if (FarsiDateBirthDay.Enabled)
                {
                    FarsiDateBirthDay.Text = Calendar.MiladiToCalture(ConstantValues.MinDateM);
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void ChbSWork_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // When the start-of-work date is disabled, its text is reset to the converted
                // minimum date.
                farsiDateSWork.Enabled = ChbSWork.Checked;
                if (!farsiDateSWork.Enabled)
                {
                    farsiDateSWork.Text = Calendar.MiladiToCalture(ConstantValues.MinDateM);
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void ChbTark_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The leave date follows the same rule: unchecking it disables the control and
                // resets it to the converted minimum date.
                DateTark.Enabled = ChbTark.Checked;
                if (!DateTark.Enabled)
                {
                    DateTark.Text = Calendar.MiladiToCalture(ConstantValues.MinDateM);
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void PicPerson_Click(object sender, EventArgs e)
        {
            // Clicking the picture opens the same picker as the add button.
            LoadFromFilePic();
        }

        private void SavePicture()
        {
            try
            {
                // Returns when the dialog's file name is still the literal "openFileDialog1", so
                // nothing is copied.
                if (FDFace.FileName == "openFileDialog1")
                {
                    return;
                }

                // Copies go into a pictures folder under the application's startup path, and the
                // folder is created if it is absent.
                var pathFolder = Application.StartupPath + "\\pictures\\";
                if (!Directory.Exists(pathFolder))
                {
                    Directory.CreateDirectory(pathFolder);
                }

                if (string.IsNullOrEmpty(FDFace.FileName))
                {
                    return;
                }

                // The copy gets a new GUID name but keeps the original extension. For example,
                // face.png becomes <startup>\pictures\<guid>.png. Because each call makes a fresh
                // name, each accept writes a new file, and the overwrite flag only applies if that
                // name already exists.
                var fileName = Guid.NewGuid() + Path.GetExtension(FDFace.FileName);
                pathFolder += fileName;

                File.Copy(FDFace.FileName, pathFolder, true);

                // Any earlier path that is not null is recorded in FileToBeDelete, including an
                // empty one left by BtnDelPic_Click.
                if (ClsPerson.PicPath != null)
                {
                    FileToBeDelete = ClsPerson.PicPath;
                }

                ClsPerson.PicPath = pathFolder;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void TxtUserName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Reacts only while the box has focus, so text set from code does not overwrite
                // UserName. A null query string from the call below shows as empty.
                if (ClsPerson == null || !TxtUserName.Focused) return;
                ClsPerson.UserName = TxtUserName.Text;
                lblUrlQueryString.Text = await ClsPerson.GenerateUrlQueryStringAsync(ContextGuid) ?? "";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnSetPassword_Click(object sender, EventArgs e)
        {
            try
            {
                // The password dialog is given the person's Guid.
                var changePasForm = new frmHashedPassword(ContextGuid, ClsPerson.Guid);

                if (changePasForm.ShowDialog(this) != DialogResult.OK)
                    return;
                // A null hash, or one of length one or less, leaves the current password
                // unchanged.
                if (changePasForm.HashPassword == null || changePasForm.HashPassword.Length <= 1)
                    return;

                ClsPerson.HashPassword = changePasForm.HashPassword;
                // The password box shows the hash as Base64 text, not the typed password.
                TxtPassword.Text = Convert.ToBase64String(ClsPerson.HashPassword);
                lblUrlQueryString.Text = await ClsPerson.GenerateUrlQueryStringAsync(ContextGuid) ?? "";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void DepartmanbindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Keeps CurrentDepartment in step with the binding source's current item. It is null
            // when there is no current item.
            CurrentDepartment = (AttDepartmentBusiness)DepartmanbindingSource.Current;
        }

        private void btnMoreDep_Click(object sender, EventArgs e)
        {
            try
            {
                frmDepartmentList frmD = new frmDepartmentList(ContextGuid, true);

                if (frmD.ShowDialog(this) != DialogResult.OK)
                    return;

                // The chosen guid is set on ClsPerson first and then copied to the combo, so the
                // entity and the control show the same department.
                ClsPerson.GuidDepartment = frmD.DepartmentGuid;
                cmbDepartman.SelectedValue = ClsPerson.GuidDepartment;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
