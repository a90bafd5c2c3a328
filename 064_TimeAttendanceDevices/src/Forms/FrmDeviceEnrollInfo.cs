/*
 * Windows Forms screen that moves enrolled-user records between one LAN attendance device, a SQL
 * Server table reached through stored procedures, and a grid. Importing reads every user slot from
 * the device, upserts the rows into the database, and then shows them; viewing loads rows from the
 * database, optionally for one device serial. Both paths replace the shared in-memory list
 * _allUsers, rebuild the serial filter combo, and rebind the grid through ApplyCurrentFilter.
 * Checked rows can be pushed to the same device, and single rows can be deleted from the database
 * or from the device. Each send result is written back to the model object and to the database.
 */
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using PacketParser;

namespace TimeAttendanceDevices.Forms
{
    /// <summary>
    /// Form whose controls are built by InitializeComponent and then reconfigured by ConfigureGrid,
    /// so the grid's columns and event wiring come from code rather than the designer.
    /// </summary>
    public class FrmDeviceEnrollInfo : Form
    {
        /// <summary>
        /// The one device this form talks to: imports read from it, and sends and device deletes
        /// write to it whatever DeviceSerial a row carries.
        /// </summary>
        private readonly VisibleLightLanSDK _device;
        /// <summary>
        /// Copied once from the shared DAL setting; every database helper opens its own short-lived
        /// connection with it.
        /// </summary>
        private readonly string _connectionString;
        private Button btnGetFromDevice;
        private DataGridView dgvUsers;
        private Button btnSendToOtherDevice;
        private Button btnViewDb;
        private ComboBox cmbDeviceSerialFilter;
        private Label lblDeviceSerialFilter;
        private ContextMenuStrip dgvContextMenu;
        private ToolStripMenuItem miSelectAll;
        private ToolStripMenuItem miDeselectAll;

        /// <summary>
        /// Context GUID supplied by the caller.
        /// </summary>
        public string ContextGuid { get; }

        // Holds the currently loaded record set (from device or DB)
        private List<VisibleLightLanSDK.UserData> _allUsers = new List<VisibleLightLanSDK.UserData>();

        /// <summary>
        /// Designer container that owns the context menu, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because ConfigureGrid works on dgvUsers, which it
        /// creates; ConfigureGrid then overrides the designer's grid settings, for example AllCells
        /// column sizing becomes Fill.
        /// </summary>
        public FrmDeviceEnrollInfo(string contextGuid, VisibleLightLanSDK device)
        {
            InitializeComponent();
            _device = device;
            ContextGuid = contextGuid;
            // Read at construction, so later changes to the static setting do not reach an open
            // form.
            _connectionString = TimeAttendanceDAL.ClsConnection.connectionString;

            ConfigureGrid();
        }

        /// <summary>
        /// Replaces any designer columns with a fixed set. Columns with a DataPropertyName are
        /// filled from UserData by binding. colSelect, the five indicator columns and colSendStatus
        /// are unbound, so BindUsersToGrid must fill them after every rebind. The two button
        /// columns act through dgvUsers_CellContentClick, which is hooked here, so calling this
        /// twice would attach the handler twice.
        /// </summary>
        private void ConfigureGrid()
        {
            dgvUsers.AutoGenerateColumns = false;
            dgvUsers.ReadOnly = false; // allow delete button and selection (selection itself is programmatic)
            dgvUsers.AllowUserToAddRows = false;
            dgvUsers.AllowUserToDeleteRows = false;
            dgvUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvUsers.MultiSelect = false;
            dgvUsers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // Clearing first keeps the column names below unique, because cells are later looked
            // up by these names.
            dgvUsers.Columns.Clear();

            // Selection checkbox column (for programmatic batch send)
            var colSelect = new DataGridViewCheckBoxColumn
            {
                Name = "colSelect",
                HeaderText = "انتخاب",
                Width = 30,
                TrueValue = true,
                FalseValue = false
            };
            // Checkbox column with no data property; its values live only in the grid cells and
            // are lost on every rebind.
            dgvUsers.Columns.Add(colSelect);

            // Device column (source serial)
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colDeviceSerial",
                HeaderText = "سریال دستگاه",
                DataPropertyName = "DeviceSerial",
                ReadOnly = true,
                Width = 130
            });

            // accNo column
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colAccNo",
                HeaderText = "شماره شخص",
                DataPropertyName = "accNo",
                ReadOnly = true,
                Width = 25
            });

            // accName column
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colAccName",
                HeaderText = "نام شخص",
                DataPropertyName = "accName",
                ReadOnly = true,
                Width = 40
            });

            // Department value shown as the raw number held in UserData.dept.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colDept",
                HeaderText = "دپارتمان",
                DataPropertyName = "dept",
                ReadOnly = true,
                Width = 30
            });

            // Card serial shown as stored; may be blank when the user has no card.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colCardSN",
                HeaderText = "شماره کارت",
                DataPropertyName = "cardSN",
                ReadOnly = true,
                Width = 40
            });

            // Shown in whatever text form UserData holds: device text after an import, "yyyy-MM-dd
            // HH:mm:ss" from a database read.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colValidStart",
                HeaderText = "شروع اعتبار",
                DataPropertyName = "validStart",
                ReadOnly = true,
                Width = 120
            });

            // Same source and format rules as the validity start column.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colValidEnd",
                HeaderText = "پایان اعتبار",
                DataPropertyName = "validEnd",
                ReadOnly = true,
                Width = 120
            });


            // Indicator columns

            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasFace",
                HeaderText = "چهره",
                ReadOnly = true,
                Width = 15
            });
            // Indicator columns have no DataPropertyName; BindUsersToGrid writes a check mark when
            // the matching id is positive.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasFp1",
                HeaderText = "اثر انگشت 1",
                ReadOnly = true,
                Width = 25
            });
            // Second fingerprint slot, filled from fpId2.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasFp2",
                HeaderText = "اثر انگشت 2",
                ReadOnly = true,
                Width = 25
            });
            // Palm indicator, filled from palmId.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasPalm",
                HeaderText = "کف دست",
                ReadOnly = true,
                Width = 20
            });
            // Password indicator; BindUsersToGrid treats a null, empty or "0" password as none.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasPassword",
                HeaderText = "رمز",
                ReadOnly = true,
                Width = 15
            });

            // Bound directly, so the raw isManager integer is displayed.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colIsManager",
                HeaderText = "مدیر؟",
                DataPropertyName = "isManager",
                ReadOnly = true,
                Width = 20
            });

            // Status column for send to other device
            var colStatus = new DataGridViewTextBoxColumn
            {
                Name = "colSendStatus",
                HeaderText = "وضعیت ارسال",
                ReadOnly = true,
                Width = 20
            };
            // Unbound status column: set from sendStatus on bind and overwritten directly after
            // each send attempt.
            dgvUsers.Columns.Add(colStatus);

            // Removes the row from the database table only; the device is not contacted.
            var colDelete = new DataGridViewButtonColumn
            {
                Name = "colDelete",
                HeaderText = " حذف از دیتابیس",
                Text = "حذف",
                UseColumnTextForButtonValue = true,
                Width = 50,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };
            // Fill sizing on this column alone lets it take the width the fixed columns leave
            // over.
            dgvUsers.Columns.Add(colDelete);

            // Delete from device column
            var colDeleteFromDevice = new DataGridViewButtonColumn
            {
                Name = "colDeleteFromDevice",
                HeaderText = "حذف از دستگاه",
                Text = "حذف از دستگاه",
                UseColumnTextForButtonValue = true,
                Width = 80
            };
            // Sends a delete (opType 0) to _device; the database row is kept.
            dgvUsers.Columns.Add(colDeleteFromDevice);

            // Wired in code, not in the designer, so all three clickable columns share one
            // handler.
            dgvUsers.CellContentClick += dgvUsers_CellContentClick;
        }

        /// <summary>
        /// Binds a list and then fills the unbound cells row by row from each row's DataBoundItem.
        /// This must happen after binding, because the rows exist only then. Every call therefore
        /// resets all checkboxes to unchecked.
        /// </summary>
        private void BindUsersToGrid(List<VisibleLightLanSDK.UserData> users)
        {
            // Clearing the source first drops the old rows and their unbound cell values before
            // the new list is attached.
            dgvUsers.DataSource = null;
            dgvUsers.DataSource = users;

            // Walks every grid row; with AllowUserToAddRows off there is no placeholder row to
            // skip.
            foreach (DataGridViewRow row in dgvUsers.Rows)
            {
                // Default: not selected
                row.Cells["colSelect"].Value = false;

                if (row.DataBoundItem is VisibleLightLanSDK.UserData user)
                {
                    // sendStatus is tri-state: 1 shows a green check, 0 a red cross, and null
                    // (never sent) a blank black cell. For example, a row loaded with SendStatus 0
                    // from the database shows a red cross.
                    if (user.sendStatus == 1)
                    {
                        row.Cells["colSendStatus"].Value = "✓";
                        row.Cells["colSendStatus"].Style.ForeColor = System.Drawing.Color.DarkGreen;
                    }
                    else if (user.sendStatus == 0)
                    {
                        row.Cells["colSendStatus"].Value = "✗";
                        row.Cells["colSendStatus"].Style.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        row.Cells["colSendStatus"].Value = null;
                        row.Cells["colSendStatus"].Style.ForeColor = System.Drawing.Color.Black;
                    }
                    // Ids are treated as present only when strictly positive, so 0 and the -1 used
                    // for a missing face image both show blank.
                    row.Cells["colHasFace"].Value = (user.faceId1 > 0) ? "✓" : "";
                    row.Cells["colHasFp1"].Value = (user.fpId1 > 0) ? "✓" : "";
                    row.Cells["colHasFp2"].Value = (user.fpId2 > 0) ? "✓" : "";
                    row.Cells["colHasPalm"].Value = (user.palmId > 0) ? "✓" : "";
                    // "0" counts as no password, so a user with password "0" shows no mark even
                    // though the string is not empty.
                    row.Cells["colHasPassword"].Value = (!string.IsNullOrEmpty(user.password) && user.password != "0") ? "✓" : "";
                }
                else
                {
                    // Rows whose bound item is not UserData get every unbound cell blanked.
                    row.Cells["colSendStatus"].Value = null;
                    row.Cells["colSendStatus"].Style.ForeColor = System.Drawing.Color.Black;
                    row.Cells["colHasFace"].Value = "";
                    row.Cells["colHasFp1"].Value = "";
                    row.Cells["colHasFp2"].Value = "";
                    row.Cells["colHasPalm"].Value = "";
                    row.Cells["colHasPassword"].Value = "";
                }
            }
        }

        /// <summary>
        /// Loads database rows for the serial chosen in the combo; the all-devices entry or no
        /// selection means no filter. An empty result leaves the current list and grid untouched.
        /// </summary>
        private void btnViewDb_Click(object sender, EventArgs e)
        {
            var selected = cmbDeviceSerialFilter.SelectedItem as string;
            // Matches the literal first item that RefreshDeviceSerialFilter inserts; both strings
            // must stay identical.
            var filter = selected == null || selected == "همه دستگاه‌ها"
                ? null
                : selected;

            var usersFromDb = LoadUsersFromDatabase(filter);
            // LoadUsersFromDatabase returns an empty list when its query fails, so a database
            // error also ends up at this message.
            if (usersFromDb == null || usersFromDb.Count == 0)
            {
                MessageBox.Show("در دیتابیس هیچ داده‌ای مطابق فیلتر موجود نیست.");
                return;
            }

            _allUsers = usersFromDb;
            // The combo is rebuilt from the newly loaded rows and reset to the all-devices entry,
            // so the chosen serial is not kept in the combo after loading.
            RefreshDeviceSerialFilter();
            ApplyCurrentFilter(); // binds the grid from _allUsers + current combo selection
        }

        /// <summary>
        /// Upserts each user with one stored-procedure call over a single open connection. Calls
        /// are not wrapped in a transaction, so if one throws, earlier rows stay written and later
        /// rows are skipped. The exception is logged and not rethrown, so callers cannot tell that
        /// the save failed.
        /// </summary>
        private void SaveUsersToDatabase(List<VisibleLightLanSDK.UserData> users)
        {
            try
            {
                using (var conn = new SqlConnection(_connectionString))
                {
                    conn.Open();

                    foreach (var u in users)
                    {
                        // A new command per user, so parameters never carry over between rows.
                        using (var cmd = new SqlCommand("dbo.sp_UpsertDeviceEnrollInfo761", conn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;

                            cmd.Parameters.AddWithValue("@DeviceSerial", u.DeviceSerial);
                            cmd.Parameters.AddWithValue("@AccNo", u.accNo);
                            // Null strings are sent as DBNull because AddWithValue cannot infer a
                            // type from a null reference.
                            cmd.Parameters.AddWithValue("@accName", (object)u.accName ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@Dept", u.dept);
                            cmd.Parameters.AddWithValue("@Password", (object)u.password ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@CardSN", (object)u.cardSN ?? DBNull.Value);
                            PacketParser.Calendar.ShamsiToMiladi(u.validStart);

                            // Blank dates and the all-zero placeholder become NULL. Any other
                            // value is passed through Calendar.ShamsiToMiladi, so the column gets
                            // the converted value rather than the device text.
                            object dbValidStart = DBNull.Value;
                            if (!string.IsNullOrWhiteSpace(u.validStart)
                                && u.validStart != "0000-00-00 00:00:00")
                                dbValidStart = PacketParser.Calendar.ShamsiToMiladi(u.validStart);

                            object dbValidEnd = DBNull.Value;
                            if (!string.IsNullOrWhiteSpace(u.validEnd)
                                && u.validEnd != "0000-00-00 00:00:00")
                                dbValidEnd = PacketParser.Calendar.ShamsiToMiladi(u.validEnd);

                            cmd.Parameters.AddWithValue("@validStart", dbValidStart);
                            cmd.Parameters.AddWithValue("@validEnd", dbValidEnd);
                            // IsManager and TimeGroup are sent as read from the device; only the
                            // send path forces timeGroup to 0.
                            cmd.Parameters.AddWithValue("@IsManager", u.isManager);
                            cmd.Parameters.AddWithValue("@TimeGroup", u.timeGroup);
                            // With no face image the id is stored as -1, matching the send path,
                            // so a face id is never kept without its image.
                            cmd.Parameters.AddWithValue("@FaceId1", u.faceImage1 == null ? -1 : u.faceId1);
                            cmd.Parameters.AddWithValue("@FaceImage1", (object)u.faceImage1 ?? DBNull.Value);

                            cmd.Parameters.AddWithValue("@FpId1", u.fpId1);
                            cmd.Parameters.AddWithValue("@Fp1", (object)u.fp1 ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@FpId2", u.fpId2);
                            cmd.Parameters.AddWithValue("@Fp2", (object)u.fp2 ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("@PalmId", u.palmId);
                            cmd.Parameters.AddWithValue("@PalmInfo", (object)u.palmInfo ?? DBNull.Value);

                            // The procedure decides insert or update; rerunning an import for the
                            // same users is expected to overwrite them.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Loads user records from Device_EnrollInfo_761.
        /// If deviceSerial is null, loads all records; otherwise loads only those for that device.
        /// </summary>
        private List<VisibleLightLanSDK.UserData> LoadUsersFromDatabase(string deviceSerial = null)
        {
            var list = new List<VisibleLightLanSDK.UserData>();

            try
            {
                // Picks the select-all procedure when no serial is given, otherwise the by-serial
                // one with its single parameter.
                using (var conn = new SqlConnection(_connectionString))
                using (var cmd = new SqlCommand(
                    deviceSerial == null
                        ? "dbo.sp_DeviceEnrollInfo761_selectAll"
                        : "dbo.sp_DeviceEnrollInfo761_selectByDeviceSerial",
                    conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (deviceSerial != null)
                        cmd.Parameters.AddWithValue("@DeviceSerial", deviceSerial);

                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Date columns come back as DateTime and are formatted without
                            // calendar conversion, so database-loaded dates differ in form from
                            // dates just read from a device.
                            var u = new VisibleLightLanSDK.UserData
                            {
                                accNo = reader.GetInt32(reader.GetOrdinal("AccNo")),
                                accName = reader.IsDBNull(reader.GetOrdinal("accName")) ? null : reader.GetString(reader.GetOrdinal("accName")),
                                dept = reader.IsDBNull(reader.GetOrdinal("Dept")) ? 0 : reader.GetInt32(reader.GetOrdinal("Dept")),
                                password = reader.IsDBNull(reader.GetOrdinal("Password")) ? null : reader.GetString(reader.GetOrdinal("Password")),
                                cardSN = reader.IsDBNull(reader.GetOrdinal("CardSN")) ? null : reader.GetString(reader.GetOrdinal("CardSN")),
                                validStart = reader.IsDBNull(reader.GetOrdinal("validStart"))
                                    ? null
                                    : reader.GetDateTime(reader.GetOrdinal("validStart")).ToString("yyyy-MM-dd HH:mm:ss"),
                                validEnd = reader.IsDBNull(reader.GetOrdinal("validEnd"))
                                    ? null
                                    : reader.GetDateTime(reader.GetOrdinal("validEnd")).ToString("yyyy-MM-dd HH:mm:ss"),
                                isManager = reader.IsDBNull(reader.GetOrdinal("IsManager")) ? 0 : reader.GetInt32(reader.GetOrdinal("IsManager")),
                                timeGroup = reader.IsDBNull(reader.GetOrdinal("TimeGroup")) ? 0 : reader.GetInt32(reader.GetOrdinal("TimeGroup")),
                                faceId1 = reader.IsDBNull(reader.GetOrdinal("FaceId1")) ? 0 : reader.GetInt32(reader.GetOrdinal("FaceId1")),
                                faceImage1 = reader.IsDBNull(reader.GetOrdinal("FaceImage1")) ? null : reader.GetString(reader.GetOrdinal("FaceImage1")),
                                fpId1 = reader.IsDBNull(reader.GetOrdinal("FpId1")) ? 0 : reader.GetInt32(reader.GetOrdinal("FpId1")),
                                fp1 = reader.IsDBNull(reader.GetOrdinal("Fp1")) ? null : reader.GetString(reader.GetOrdinal("Fp1")),
                                fpId2 = reader.IsDBNull(reader.GetOrdinal("FpId2")) ? 0 : reader.GetInt32(reader.GetOrdinal("FpId2")),
                                fp2 = reader.IsDBNull(reader.GetOrdinal("Fp2")) ? null : reader.GetString(reader.GetOrdinal("Fp2")),
                                palmId = reader.IsDBNull(reader.GetOrdinal("PalmId")) ? 0 : reader.GetInt32(reader.GetOrdinal("PalmId")),
                                palmInfo = reader.IsDBNull(reader.GetOrdinal("PalmInfo")) ? null : reader.GetString(reader.GetOrdinal("PalmInfo")),
                                DeviceSerial = reader.IsDBNull(reader.GetOrdinal("DeviceSerial")) ? null : reader.GetString(reader.GetOrdinal("DeviceSerial")),
                                sendStatus = reader.IsDBNull(reader.GetOrdinal("SendStatus")) ? (int?)null : reader.GetInt32(reader.GetOrdinal("SendStatus"))
                            };

                            list.Add(u);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }

            // Never null: callers get an empty list on failure or when no rows match.
            return list;
        }


        /// <summary>
        /// Imports every user from _device, saves them, and shows them. The button stays disabled
        /// across the awaits so the import cannot start twice. The finally block re-enables it on
        /// every exit, including the early return when device info is missing.
        /// </summary>
        private async void btnGetFromDevice_Click(object sender, EventArgs e)
        {
            btnGetFromDevice.Enabled = false;

            var users = new List<VisibleLightLanSDK.UserData>();

            try
            {
                // 1) Get device info to know how many records exist
                var deviceInfo = await _device.GetDeviceInfoAsync();
                if (deviceInfo == null)
                {
                    TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox.Show("دریافت اطلاعات دستگاه با خطا مواجه شد." + "\r\n" + " deviceIp" + _device.Ip);
                    return;
                }

                // 2) Loop over RegPowCnt (registered-user count) and handle gaps.
                //    If a read fails for some index, the limit is extended (up to 100 extra
                //    indexes) so users stored at higher indexes are still read.
                int maxCandidate = deviceInfo.regPowCnt;

                // The upper bound grows inside the loop, so it is re-read on each pass rather than
                // fixed at the start.
                for (int i = 0; i < maxCandidate; i++)
                {
                    var userData = await _device.GetUserDataAsync(i, deviceInfo.devSN);

                    // If device returns null for this index, ignore it and continue,
                    // allowing limited probing beyond RegPowCnt.
                    if (userData == null)
                    {
                        // Each empty slot raises the bound by one, up to regPowCnt + 100. For
                        // example, with regPowCnt 10 and three empty slots, indexes 0 to 12 are
                        // read; after 100 empty slots the bound stops at 110.
                        if (maxCandidate < deviceInfo.regPowCnt + 100)
                        {
                            maxCandidate++;
                        }
                        continue;
                    }

                    // Only add entries that have a valid user accNo.
                    if (userData.accNo > 0)
                    {
                        // Only accNo > 0 is kept, so a slot that returns an object with accNo 0 is
                        // skipped without extending the bound.
                        users.Add(userData);
                    }
                }

                // 3) Save to Database
                SaveUsersToDatabase(users);
                        
                // 4) Store all users in memory and apply current filter to grid.
                _allUsers = users;
                // The grid shows the device's users straight from memory, not re-read from the
                // database, so values keep the device's date text.
                RefreshDeviceSerialFilter();
                ApplyCurrentFilter();

                MessageBox.Show("اطلاعات کاربران از دستگاه خوانده شد و در دیتابیس ذخیره گردید.");
            }
            catch (Exception ex)
            {
                // Device or network exceptions land here; users collected before the failure are
                // neither saved nor shown.
                MessageBox.Show("خطا در دریافت اطلاعات از دستگاه:\n" + ex.Message);
            }
            finally
            {
                btnGetFromDevice.Enabled = true;
            }
        }

        /// <summary>
        /// Sends selected rows from the grid to the target device (_device).
        /// </summary>
        private async void btnSendToOtherDevice_Click(object sender, EventArgs e)
        {
            // Sends each checked row to _device as an add or update (opType 1), one awaited call
            // at a time. Each result is written to the status cell, to the model object, and to
            // the database. Because the model is updated, the result survives later rebinds, which
            // rebuild status cells from sendStatus.
            btnSendToOtherDevice.Enabled = false;
            try
            {
                // The DataSource check guards the case before any load; a bound but empty list is
                // caught by the row count.
                if (dgvUsers.DataSource == null || dgvUsers.Rows.Count == 0)
                {
                    MessageBox.Show("هیچ رکوردی در گرید برای ارسال وجود ندارد. ابتدا داده‌ها را از دستگاه یا دیتابیس بارگذاری کنید.");
                    return;
                }

                // Reads the unbound checkbox cells; a null value converts to false, so rows never
                // touched count as unchecked.
                var selectedRows = dgvUsers.Rows.Cast<DataGridViewRow>()
                    .Where(r => Convert.ToBoolean(r.Cells["colSelect"].Value))
                    .ToList();

                if (selectedRows.Count == 0)
                {
                    MessageBox.Show("هیچ رکوردی برای ارسال انتخاب نشده است.");
                    return;
                }

                foreach (var row in selectedRows)
                {
                    var obj = row.DataBoundItem;
                    if (!(obj is VisibleLightLanSDK.UserData u))
                        continue;

                    // Null validity dates become the all-zero placeholder, the same text
                    // SaveUsersToDatabase maps back to NULL. timeGroup is always sent as 0
                    // whatever the source row holds.
                    var user = new VisibleLightLanSDK.UserDataForSend
                    {
                        pass = "",
                        opType = 1, // add/update user
                        accNo = u.accNo,
                        name = u.accName,
                        dept = u.dept,
                        Password = u.password,
                        beginExpDate = u.validStart ?? "0000-00-00 00:00:00",
                        endExpDate = u.validEnd ?? "0000-00-00 00:00:00",
                        isManager = u.isManager,
                        cardSN = u.cardSN,
                        timeGroup = 0,
                        faceId1 = u.faceId1,
                        faceImage1 = u.faceImage1,
                        fpId1 = u.fpId1,
                        fp1 = u.fp1,
                        fpId2 = u.fpId2,
                        fp2 = u.fp2,
                        palmId = u.palmId,
                        palmInfo = u.palmInfo
                    };

                    // Without a face image, the id is sent as -1 so the device gets no face slot
                    // that has no data.
                    if (user.faceImage1 == null)
                        user.faceId1 = -1;

                    var response = await _device.SetUserDataAsync(user);

                    // A null response counts as failure, so every attempted row ends with 1 or 0,
                    // never null.
                    var success = response?.result ?? false;
                    row.Cells["colSendStatus"].Value = success ? "✓" : "✗";
                    row.Cells["colSendStatus"].Style.ForeColor = success ? System.Drawing.Color.DarkGreen : System.Drawing.Color.Red;

                    // Update sendStatus in model and DB
                    u.sendStatus = success ? 1 : 0;
                    // Rows without a serial cannot be keyed in the table, so their status stays in
                    // memory only.
                    if (!string.IsNullOrEmpty(u.DeviceSerial))
                        UpdateSendStatusInDatabase(u.DeviceSerial, u.accNo, u.sendStatus.Value);
                }

                // Shown after all rows, even if some failed; per-row outcomes are only in the
                // status column.
                MessageBox.Show("ارسال اطلاعات کاربران انتخاب شده به دستگاه انجام شد. نتیجه در ستون وضعیت ارسال و دیتابیس ذخیره شد.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطا در ارسال اطلاعات به دستگاه مقصد:\n" + ex.Message);
            }
            finally
            {
                btnSendToOtherDevice.Enabled = true;
            }
        }

        /// <summary>
        /// Handles clicks on the button and checkbox columns in the grid.
        /// Deletes the user from the database or from the device based on DeviceSerial + accNo.
        /// </summary>
        private async void dgvUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignore header cells
            if (e.RowIndex < 0) return;

            // Column names, not indexes, decide the action, so reordering columns in ConfigureGrid
            // keeps this working.
            var column = dgvUsers.Columns[e.ColumnIndex];

            if (column.Name == "colDelete")
            {
                DataGridViewRow row = dgvUsers.Rows[e.RowIndex];
                var obj = row.DataBoundItem;
                if (!(obj is VisibleLightLanSDK.UserData u))
                    return;

                // The prompt shows accNo and DeviceSerial because the pair is the key used for the
                // database delete.
                var dr = MessageBox.Show(
                    $"آیا از حذف کاربر با شماره {u.accNo} از دستگاه {u.DeviceSerial} مطمئن هستید؟",
                    "تایید حذف",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                );
                if (dr != DialogResult.Yes)
                    return;

                try
                {
                    // حتماً رکورد را از دیتابیس مربوطه حذف کن
                    DeleteUserFromDatabase(u.DeviceSerial, u.accNo);
                    // Removes every in-memory entry with the same serial and accNo. The grid is
                    // bound to a copy made by ApplyCurrentFilter, so it must be rebound to drop
                    // the row. The rebind also resets the combo and clears all checkboxes.
                    _allUsers.RemoveAll(x => x.DeviceSerial == u.DeviceSerial && x.accNo == u.accNo);
                    RefreshDeviceSerialFilter();
                    ApplyCurrentFilter();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطا در حذف رکورد از دیتابیس:\n" + ex.Message);
                }
            }
            else if (column.Name == "colDeleteFromDevice")
            {
                // Delete user from device (physically) but keep DB record (just update sendStatus to 0)
                DataGridViewRow row = dgvUsers.Rows[e.RowIndex];
                var obj = row.DataBoundItem;
                if (!(obj is VisibleLightLanSDK.UserData u))
                    return;

                var dr = MessageBox.Show(
                    $"آیا از حذف کاربر با شماره {u.accNo} از دستگاه مطمئن هستید؟",
                    "تایید حذف از دستگاه",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                );
                if (dr != DialogResult.Yes)
                    return;

                try
                {
                    // Same payload as a send but with opType 0. The device receives the whole
                    // record, and only the operation code differs.
                    var user = new VisibleLightLanSDK.UserDataForSend
                    {
                        pass = "",
                        opType = 0, // Delete operation
                        accNo = u.accNo,
                        name = u.accName,
                        dept = u.dept,
                        Password = u.password,
                        beginExpDate = u.validStart ?? "0000-00-00 00:00:00",
                        endExpDate = u.validEnd ?? "0000-00-00 00:00:00",
                        isManager = u.isManager,
                        cardSN = u.cardSN,
                        timeGroup = 0,
                        faceId1 = u.faceId1,
                        faceImage1 = u.faceImage1,
                        fpId1 = u.fpId1,
                        fp1 = u.fp1,
                        fpId2 = u.fpId2,
                        fp2 = u.fp2,
                        palmId = u.palmId,
                        palmInfo = u.palmInfo
                    };

                    if (user.faceImage1 == null)
                        user.faceId1 = -1;

                    // The row stays in the grid and the database either way; only its status
                    // changes on success.
                    var response = await _device.SetUserDataAsync(user);
                    var success = response?.result ?? false;

                    if (success)
                    {
                        // Update UI and DB sendStatus to 0
                        row.Cells["colSendStatus"].Value = success ? "✓" : "✗";
                        row.Cells["colSendStatus"].Style.ForeColor = success ? System.Drawing.Color.DarkGreen : System.Drawing.Color.Red;
                        // Status 0 marks the user as no longer on the device, and it is saved when
                        // a serial is known.
                        u.sendStatus = 0;
                        if (!string.IsNullOrEmpty(u.DeviceSerial))
                            UpdateSendStatusInDatabase(u.DeviceSerial, u.accNo, u.sendStatus.Value);

                        MessageBox.Show("حذف کاربر از دستگاه با موفقیت انجام شد.");
                    }
                    else
                    {
                        // The device's message is appended when present; with a null response the
                        // text ends after the newline.
                        MessageBox.Show("حذف کاربر از دستگاه ناموفق بود:\n" + response?.message);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطا در حذف کاربر از دستگاه:\n" + ex.Message);
                }
            }
            else if (column.Name == "colSelect")
            {
                // Commit checkbox state so we can read it after the click without multi-row selection
                dgvUsers.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Deletes a user record from Device_EnrollInfo_761 by DeviceSerial + AccNo.
        /// </summary>
        private void DeleteUserFromDatabase(string deviceSerial, int accNo)
        {
            try
            {
                using (var conn = new SqlConnection(_connectionString))
                using (var cmd = new SqlCommand("dbo.sp_DeviceEnrollInfo761_delete", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DeviceSerial", deviceSerial);
                    cmd.Parameters.AddWithValue("@AccNo", accNo);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the combo as the all-devices entry followed by each distinct non-blank serial
        /// in _allUsers, sorted. For example, serials B, A, A and null give: all devices, A, B.
        /// Rows with blank serials are reachable only under the all-devices entry. Selecting index
        /// 0 puts the filter back to all.
        /// </summary>
        private void RefreshDeviceSerialFilter()
        {
            if (_allUsers == null)
                return;

            var serials = _allUsers
                .Select(u => u.DeviceSerial)
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct()
                .OrderBy(s => s)
                .ToList();

            cmbDeviceSerialFilter.Items.Clear();
            cmbDeviceSerialFilter.Items.Add("همه دستگاه‌ها");
            foreach (var s in serials)
                cmbDeviceSerialFilter.Items.Add(s);

            // Changing the selected index raises SelectedIndexChanged, which runs
            // ApplyCurrentFilter.
            cmbDeviceSerialFilter.SelectedIndex = 0;
        }

        /// <summary>
        /// Called when the user changes the selected device serial in the filter combobox.
        /// </summary>
        private void cmbDeviceSerialFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection change rebinds the grid, which clears all checkbox selections.
            ApplyCurrentFilter();
        }

        /// <summary>
        /// Select all rows (sets colSelect to true) from context menu.
        /// </summary>
        private void miSelectAll_Click(object sender, EventArgs e)
        {
            // Writes the unbound cells directly; the marks last only until the next rebind.
            foreach (DataGridViewRow row in dgvUsers.Rows)
            {
                row.Cells["colSelect"].Value = true;
            }
        }

        /// <summary>
        /// Deselect all rows (sets colSelect to false) from context menu.
        /// </summary>
        private void miDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvUsers.Rows)
            {
                row.Cells["colSelect"].Value = false;
            }
        }

        /// <summary>
        /// Writes one status value keyed by serial and accNo. Errors are logged and not rethrown,
        /// so the grid and model can show a status the table did not receive.
        /// </summary>
        private void UpdateSendStatusInDatabase(string deviceSerial, int accNo, int sendStatus)
        {
            try
            {
                using (var conn = new SqlConnection(_connectionString))
                using (var cmd = new SqlCommand("dbo.sp_DeviceEnrollInfo761_UpdateSendStatus", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DeviceSerial", deviceSerial);
                    cmd.Parameters.AddWithValue("@AccNo", accNo);
                    cmd.Parameters.AddWithValue("@SendStatus", sendStatus);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Applies the currently selected device-serial filter on the in-memory list and rebinds the grid.
        /// </summary>
        private void ApplyCurrentFilter()
        {
            if (_allUsers == null)
            {
                dgvUsers.DataSource = null;
                return;
            }

            var selected = cmbDeviceSerialFilter.SelectedItem as string;
            var filtered = (string.IsNullOrEmpty(selected) || selected == "همه دستگاه‌ها")
                ? _allUsers.ToList()
                : _allUsers.Where(u => u.DeviceSerial == selected).ToList();
            BindUsersToGrid(filtered);
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu, then the base form's
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup of the controls and handlers other than the grid columns. The
        /// context menu is attached to the grid, so a right-click offers select all and deselect
        /// all. Grid sizing set here is later replaced by ConfigureGrid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnGetFromDevice = new System.Windows.Forms.Button();
            this.dgvUsers = new System.Windows.Forms.DataGridView();
            this.dgvContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSendToOtherDevice = new System.Windows.Forms.Button();
            this.btnViewDb = new System.Windows.Forms.Button();
            this.cmbDeviceSerialFilter = new System.Windows.Forms.ComboBox();
            this.lblDeviceSerialFilter = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUsers)).BeginInit();
            this.dgvContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGetFromDevice
            // 
            this.btnGetFromDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetFromDevice.Location = new System.Drawing.Point(1036, 13);
            this.btnGetFromDevice.Name = "btnGetFromDevice";
            this.btnGetFromDevice.Size = new System.Drawing.Size(287, 23);
            this.btnGetFromDevice.TabIndex = 0;
            this.btnGetFromDevice.Text = "(Import) دریافت کاربران از دستگاه و درج در دیتابیس";
            this.btnGetFromDevice.UseVisualStyleBackColor = true;
            this.btnGetFromDevice.Click += new System.EventHandler(this.btnGetFromDevice_Click);
            // 
            // dgvUsers
            // 
            this.dgvUsers.AllowUserToAddRows = false;
            this.dgvUsers.AllowUserToDeleteRows = false;
            this.dgvUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUsers.ContextMenuStrip = this.dgvContextMenu;
            this.dgvUsers.Location = new System.Drawing.Point(12, 42);
            this.dgvUsers.Name = "dgvUsers";
            this.dgvUsers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.dgvUsers.Size = new System.Drawing.Size(1311, 396);
            this.dgvUsers.TabIndex = 1;
            // 
            // dgvContextMenu
            // 
            this.dgvContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSelectAll,
            this.miDeselectAll});
            this.dgvContextMenu.Name = "dgvContextMenu";
            this.dgvContextMenu.Size = new System.Drawing.Size(151, 48);
            // 
            // miSelectAll
            // 
            this.miSelectAll.Name = "miSelectAll";
            this.miSelectAll.Size = new System.Drawing.Size(150, 22);
            this.miSelectAll.Text = "انتخاب همه";
            this.miSelectAll.Click += new System.EventHandler(this.miSelectAll_Click);
            // 
            // miDeselectAll
            // 
            this.miDeselectAll.Name = "miDeselectAll";
            this.miDeselectAll.Size = new System.Drawing.Size(150, 22);
            this.miDeselectAll.Text = "لغو انتخاب همه";
            this.miDeselectAll.Click += new System.EventHandler(this.miDeselectAll_Click);
            // 
            // btnSendToOtherDevice
            // 
            this.btnSendToOtherDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendToOtherDevice.Location = new System.Drawing.Point(12, 13);
            this.btnSendToOtherDevice.Name = "btnSendToOtherDevice";
            this.btnSendToOtherDevice.Size = new System.Drawing.Size(291, 23);
            this.btnSendToOtherDevice.TabIndex = 2;
            this.btnSendToOtherDevice.Text = " ( Export) ارسال رکوردهای منتخب به دستگاه";
            this.btnSendToOtherDevice.UseVisualStyleBackColor = true;
            this.btnSendToOtherDevice.Click += new System.EventHandler(this.btnSendToOtherDevice_Click);
            // 
            // btnViewDb
            // 
            this.btnViewDb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewDb.Location = new System.Drawing.Point(309, 12);
            this.btnViewDb.Name = "btnViewDb";
            this.btnViewDb.Size = new System.Drawing.Size(287, 23);
            this.btnViewDb.TabIndex = 3;
            this.btnViewDb.Text = "مشاهده داده های دیتابیس";
            this.btnViewDb.UseVisualStyleBackColor = true;
            this.btnViewDb.Click += new System.EventHandler(this.btnViewDb_Click);
            // 
            // cmbDeviceSerialFilter
            // 
            this.cmbDeviceSerialFilter.FormattingEnabled = true;
            this.cmbDeviceSerialFilter.Location = new System.Drawing.Point(603, 13);
            this.cmbDeviceSerialFilter.Name = "cmbDeviceSerialFilter";
            this.cmbDeviceSerialFilter.Size = new System.Drawing.Size(184, 21);
            this.cmbDeviceSerialFilter.TabIndex = 5;
            this.cmbDeviceSerialFilter.SelectedIndexChanged += new System.EventHandler(this.cmbDeviceSerialFilter_SelectedIndexChanged);
            // 
            // lblDeviceSerialFilter
            // 
            this.lblDeviceSerialFilter.AutoSize = true;
            this.lblDeviceSerialFilter.Location = new System.Drawing.Point(793, 16);
            this.lblDeviceSerialFilter.Name = "lblDeviceSerialFilter";
            this.lblDeviceSerialFilter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblDeviceSerialFilter.Size = new System.Drawing.Size(142, 13);
            this.lblDeviceSerialFilter.TabIndex = 4;
            this.lblDeviceSerialFilter.Text = "فیلتر بر اساس سریال دستگاه:";
            // 
            // FrmDeviceEnrollInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1335, 450);
            this.Controls.Add(this.lblDeviceSerialFilter);
            this.Controls.Add(this.cmbDeviceSerialFilter);
            this.Controls.Add(this.btnViewDb);
            this.Controls.Add(this.btnSendToOtherDevice);
            this.Controls.Add(this.dgvUsers);
            this.Controls.Add(this.btnGetFromDevice);
            this.Name = "FrmDeviceEnrollInfo";
            this.Text = "FrmDeviceEnrollInfo";
            ((System.ComponentModel.ISupportInitialize)(this.dgvUsers)).EndInit();
            this.dgvContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
