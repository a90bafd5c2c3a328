/*
 * Load reads every user of the context into the combo box, and with notShowUi a user whose
 * password is empty is signed in without typing. OK checks the typed password against the selected
 * user through CheckInfoAsync. SignIn is the only place that sets the shared
 * UserAttendance.SelectedUser and closes the dialog with OK; a wrong password or Cancel leaves the
 * signed-in user as it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.User
{
    /// <summary>
    /// The login: a user of the year's database and the password. OK signs the user in
    /// (UserAttendance.SelectedUser). Opened without its window (notShowUi), a user with an empty password signs in
    /// at once. With changeUser false (the main window's lock) only the signed-in user is offered.
    /// </summary>
    public class FrmEnter : BaseForm
    {
        /// <summary>
        /// When true, Load tries to sign in a user with an empty password so the window need not be
        /// used.
        /// </summary>
        private readonly bool _notShowUi;
        /// <summary>
        /// When false, the combo box offers only the user who is already signed in.
        /// </summary>
        private readonly bool _changeUser;
        private List<UserAttendance> _users = new List<UserAttendance>();

        private ComboBox CmbUser;
        private TextBox TxtPass;
        private DevComponents.DotNetBar.ButtonX BtnOk;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private Label LblUser;
        private Label LblPass;

        public FrmEnter(string contextGuid) : this(contextGuid, false, true)
        {
        }

        public FrmEnter(string contextGuid, bool notShowUi) : this(contextGuid, notShowUi, true)
        {
        }

        public FrmEnter(string contextGuid, bool notShowUi, bool changeUser) : base(contextGuid)
        {
            _notShowUi = notShowUi;
            _changeUser = changeUser;
            InitializeComponent();
        }

        private async void FrmEnter_Load(object sender, EventArgs e)
        {
            try
            {
                _users = await UserAttendance.GetAllAsync(ContextGuid);
                // The list is narrowed only if someone is signed in; with no signed-in user every
                // user is offered even when changeUser is false.
                if (!_changeUser && UserAttendance.SelectedUser != null)
                    _users = _users.Where(u => u.ID == UserAttendance.SelectedUser.ID).ToList();
                CmbUser.DataSource = _users;
                CmbUser.DisplayMember = nameof(UserAttendance.Name);

                if (_notShowUi)
                {
                    // An id of 0 is taken as "no user with an empty password", and the window then
                    // waits for input as usual.
                    var id = UserAttendance.GetUserIdPassEmpty(_users);
                    if (id != 0)
                        SignIn(_users.First(u => u.ID == id));
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                Utility.MessageBoxShowError(ex.Message, ContextGuid);
            }
        }

        private async void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected, for example an empty user list, OK does nothing.
                if (!(CmbUser.SelectedItem is UserAttendance user))
                    return;
                // On a wrong password the dialog stays open, with the text selected and focused so
                // that typing replaces it.
                if (!await UserAttendance.CheckInfoAsync(ContextGuid, user.ID, TxtPass.Text))
                {
                    Utility.MessageBoxShowError("[رمز عبور اشتباه است]", ContextGuid);
                    TxtPass.SelectAll();
                    TxtPass.Focus();
                    return;
                }

                SignIn(user);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// SelectedUser is set before DialogResult, so the caller already sees the new user when
        /// ShowDialog returns.
        /// </summary>
        private void SignIn(UserAttendance user)
        {
            UserAttendance.SelectedUser = user;
            DialogResult = DialogResult.OK;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel does not touch SelectedUser, so a lock screen cancelled this way keeps the
            // previous user.
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            CmbUser = new ComboBox();
            TxtPass = new TextBox();
            BtnOk = new DevComponents.DotNetBar.ButtonX();
            BtnCancel = new DevComponents.DotNetBar.ButtonX();
            LblUser = new Label();
            LblPass = new Label();
            SuspendLayout();
            LblUser.Location = new Point(220, 20);
            LblUser.Size = new Size(90, 21);
            LblUser.Text = "[نام کاربر]";
            CmbUser.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbUser.Location = new Point(20, 20);
            CmbUser.Name = "CmbUser";
            CmbUser.Size = new Size(190, 21);
            CmbUser.TabIndex = 0;
            LblPass.Location = new Point(220, 55);
            LblPass.Size = new Size(90, 21);
            LblPass.Text = "[رمز عبور]";
            TxtPass.Location = new Point(20, 55);
            TxtPass.Name = "TxtPass";
            TxtPass.PasswordChar = '*';
            TxtPass.Size = new Size(190, 21);
            TxtPass.TabIndex = 1;
            BtnOk.Location = new Point(115, 95);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new Size(95, 30);
            BtnOk.TabIndex = 2;
            BtnOk.Text = "[ورود]";
            BtnOk.Click += BtnOk_Click;
            BtnCancel.Location = new Point(20, 95);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(90, 30);
            BtnCancel.TabIndex = 3;
            BtnCancel.Text = "[انصراف]";
            BtnCancel.Click += BtnCancel_Click;
            AcceptButton = BtnOk;
            CancelButton = BtnCancel;
            ClientSize = new Size(320, 140);
            Controls.AddRange(new Control[] { LblUser, CmbUser, LblPass, TxtPass, BtnOk, BtnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmEnter";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[ورود به نرم افزار]";
            Load += FrmEnter_Load;
            ResumeLayout(false);
        }
    }
}
