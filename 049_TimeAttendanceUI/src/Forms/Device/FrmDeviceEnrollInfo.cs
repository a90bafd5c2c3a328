/*
 * Shows the user enrollment records of a LAN attendance device in a grid, and moves them between
 * the device, a SQL Server table reached through stored procedures, and a device again. A full
 * device read, or a non-empty table load, replaces _allUsers, the unfiltered list that every later
 * step works from. RefreshDeviceSerialFilter rebuilds the serial combo box from _allUsers, and
 * ApplyCurrentFilter binds the matching subset through BindUsersToGrid, which also fills the
 * unbound status and biometric columns. Ticked rows can be written to the device, and per-row
 * buttons delete a record from the table or from the device; each send or device delete stores a
 * send status on the record and in the table. ConfigureGrid has to run after InitializeComponent,
 * because it replaces the grid settings and columns the designer creates.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.Device
{
    public class FrmDeviceEnrollInfo : Form
    {
        /// <summary>
        /// Device link used to read the device info and each user id, and for every write or delete
        /// sent from this form; all of these calls are awaited inside async void handlers, so they
        /// resume on the UI thread.
        /// </summary>
        private readonly VisibleLightLanSDK _device;
        /// <summary>
        /// Read once in the constructor; every database method opens its own connection from it and
        /// disposes that connection when it is done.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Designer container; the context menu is created with it, so Dispose releases the menu
        /// through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DataGridView dgvUsers;
        private ComboBox cmbDeviceSerialFilter;
        private Label lblDeviceSerialFilter;
        private ContextMenuStrip dgvContextMenu;
        private ToolStripMenuItem miSelectAll;
        private ToolStripMenuItem miDeselectAll;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX btnGetFromDevice;
        private DevComponents.DotNetBar.ButtonX btnViewDb;
        private DevComponents.DotNetBar.ButtonX btnSendToOtherDevice;

        public string ContextGuid { get; }

        // همه داده‌هایی که از دستگاه یا دیتابیس خوانده شده‌اند
        private List<VisibleLightLanSDK.UserData> _allUsers = new List<VisibleLightLanSDK.UserData>();

        public FrmDeviceEnrollInfo(string contextGuid, VisibleLightLanSDK device)
        {
            InitializeComponent();
            _device = device;
            this.ContextGuid = contextGuid;
            _connectionString = ClsConnection.connectionString;
            // Order matters here: InitializeComponent creates dgvUsers, and ConfigureGrid then
            // clears its columns and replaces the designer's AutoSizeColumnsMode of AllCells with
            // Fill. Called before InitializeComponent, it would hit a null grid.
            ConfigureGrid();
        }

        private void ConfigureGrid()
        {
            // Columns are defined by hand below, so automatic generation is off; otherwise binding
            // a UserData list would add a column for each public property next to these.
            dgvUsers.AutoGenerateColumns = false;
            // The grid is left editable only so the checkbox column can be ticked; every text
            // column below is marked ReadOnly, and button cells do not edit.
            dgvUsers.ReadOnly = false;
            dgvUsers.AllowUserToAddRows = false;
            dgvUsers.AllowUserToDeleteRows = false;
            dgvUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // With single row selection, highlighting a row does not choose records for sending;
            // the colSelect checkboxes do that.
            dgvUsers.MultiSelect = false;
            dgvUsers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // Clearing first means a repeated call rebuilds the columns instead of appending a
            // second set.
            dgvUsers.Columns.Clear();

            // ستون انتخاب با چک‌باکس
            var colSelect = new DataGridViewCheckBoxColumn
            {
                Name = "colSelect",
                HeaderText = "انتخاب",
                Width = 30,
                TrueValue = true,
                FalseValue = false
            };
            // colSelect has no DataPropertyName, so its value lives only in the grid cell;
            // BindUsersToGrid resets it to false on every rebind, and btnSendToOtherDevice reads
            // it to pick rows.
            dgvUsers.Columns.Add(colSelect);

            // Columns with a DataPropertyName are filled by data binding from the UserData
            // property of that name, so the text must name an existing UserData property or the
            // column stays empty.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colDeviceSerial",
                HeaderText = "سریال دستگاه",
                DataPropertyName = "DeviceSerial",
                ReadOnly = true,
                Width = 130
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colAccNo",
                HeaderText = "شماره شخص",
                DataPropertyName = "accNo",
                ReadOnly = true,
                Width = 25
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colAccName",
                HeaderText = "نام شخص",
                DataPropertyName = "accName",
                ReadOnly = true,
                Width = 40
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colDept",
                HeaderText = "دپارتمان",
                DataPropertyName = "dept",
                ReadOnly = true,
                Width = 30
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colCardSN",
                HeaderText = "شماره کارت",
                DataPropertyName = "cardSN",
                ReadOnly = true,
                Width = 40
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colValidStart",
                HeaderText = "شروع اعتبار",
                DataPropertyName = "validStart",
                ReadOnly = true,
                Width = 120
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colValidEnd",
                HeaderText = "پایان اعتبار",
                DataPropertyName = "validEnd",
                ReadOnly = true,
                Width = 120
            });
            // colHasFace and the four columns after it are unbound; BindUsersToGrid writes a tick
            // into them from each row's id and password fields.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasFace",
                HeaderText = "چهره",
                ReadOnly = true,
                Width = 15
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasFp1",
                HeaderText = "اثر انگشت 1",
                ReadOnly = true,
                Width = 25
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasFp2",
                HeaderText = "اثر انگشت 2",
                ReadOnly = true,
                Width = 25
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasPalm",
                HeaderText = "کف دست",
                ReadOnly = true,
                Width = 20
            });
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colHasPassword",
                HeaderText = "رمز",
                ReadOnly = true,
                Width = 15
            });
            // isManager is bound directly, so the column shows the stored integer rather than a
            // tick.
            dgvUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "colIsManager",
                HeaderText = "مدیر؟",
                DataPropertyName = "isManager",
                ReadOnly = true,
                Width = 20
            });

            // ستون وضعیت ارسال
            var colSendStatus = new DataGridViewTextBoxColumn
            {
                Name = "colSendStatus",
                HeaderText = "وضعیت ارسال",
                ReadOnly = true,
                Width = 20
            };
            // Unbound; filled from sendStatus on each bind and updated in place after a send or a
            // device delete.
            dgvUsers.Columns.Add(colSendStatus);

            // ستون دکمه حذف از دیتابیس
            var colDelete = new DataGridViewButtonColumn
            {
                Name = "colDelete",
                HeaderText = " حذف از دیتابیس",
                Text = "حذف",
                UseColumnTextForButtonValue = true,
                Width = 50,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };
            // Button clicks arrive through CellContentClick and are told apart by column Name, so
            // renaming colDelete or colDeleteFromDevice also means changing
            // dgvUsers_CellContentClick.
            dgvUsers.Columns.Add(colDelete);

            // ستون دکمه حذف از دستگاه
            var colDeleteFromDevice = new DataGridViewButtonColumn
            {
                Name = "colDeleteFromDevice",
                HeaderText = "حذف از دستگاه",
                Text = "حذف از دستگاه",
                UseColumnTextForButtonValue = true,
                Width = 80
            };
            dgvUsers.Columns.Add(colDeleteFromDevice);

            // Attached here rather than in the designer; ConfigureGrid is called only from the
            // constructor, so the handler is attached once.
            dgvUsers.CellContentClick += dgvUsers_CellContentClick;
        }

        private void BindUsersToGrid(List<VisibleLightLanSDK.UserData> users)
        {
            // Resetting DataSource to null first forces the grid to drop its old rows and rebuild
            // them from the new list.
            dgvUsers.DataSource = null;
            dgvUsers.DataSource = users;

            // تنظیم چک‌باکس انتخاب به false برای همه رکوردها (در صورت تازه‌سازی گرید)
            foreach (DataGridViewRow row in dgvUsers.Rows)
            {
                // Every row starts unticked, so a rebind after filtering, deleting or reloading
                // clears earlier selections.
                row.Cells["colSelect"].Value = false;

                // DataBoundItem is the UserData object itself, the same instance held in
                // _allUsers, so a status written onto it later also shows after any rebind.
                var user = row.DataBoundItem as VisibleLightLanSDK.UserData;
                // sendStatus is a nullable int: 1 gives a green tick, 0 a red cross, and null or
                // any other value a blank black cell. A biometric column gets a tick when its id
                // is above 0, and the password column when the password is non-empty and not "0".
                if (user != null)
                {
                    // وضعیت ارسال
                    if (user.sendStatus == 1)       // ارسال موفق
                    {
                        row.Cells["colSendStatus"].Value = "✓";
                        row.Cells["colSendStatus"].Style.ForeColor = Color.DarkGreen;
                    }
                    else if (user.sendStatus == 0)  // ارسال ناموفق
                    {
                        row.Cells["colSendStatus"].Value = "✗";
                        row.Cells["colSendStatus"].Style.ForeColor = Color.Red;
                    }
                    else                            // نامشخص
                    {
                        row.Cells["colSendStatus"].Value = null;
                        row.Cells["colSendStatus"].Style.ForeColor = Color.Black;
                    }

                    // نمایش چهره
                    row.Cells["colHasFace"].Value = user.faceId1 > 0 ? "✓" : "";

                    // اثر انگشت 1
                    row.Cells["colHasFp1"].Value = user.fpId1 > 0 ? "✓" : "";

                    // اثر انگشت 2
                    row.Cells["colHasFp2"].Value = user.fpId2 > 0 ? "✓" : "";

                    // کف دست
                    row.Cells["colHasPalm"].Value = user.palmId > 0 ? "✓" : "";

                    // رمز عبور
                    row.Cells["colHasPassword"].Value = !string.IsNullOrEmpty(user.password) && user.password != "0" ? "✓" : "";
                }
                else
                {
                    // Without a bound UserData, every unbound cell is cleared.
                    row.Cells["colSendStatus"].Value = null;
                    row.Cells["colSendStatus"].Style.ForeColor = Color.Black;

                    row.Cells["colHasFace"].Value = "";
                    row.Cells["colHasFp1"].Value = "";
                    row.Cells["colHasFp2"].Value = "";
                    row.Cells["colHasPalm"].Value = "";
                    row.Cells["colHasPassword"].Value = "";
                }
            }
        }

        private void btnViewDb_Click(object sender, EventArgs e)
        {
            var selected = cmbDeviceSerialFilter.SelectedItem as string;
            // The first combo item is the all-devices label; picking it, or nothing, passes null,
            // which makes LoadUsersFromDatabase use the select-all procedure. After a load by
            // serial, RefreshDeviceSerialFilter lists only the serials in the loaded rows until an
            // unfiltered load.
            string deviceSerialFilter = (selected != null && selected != "همه دستگاه‌ها") ? selected : null;

            // پرس‌وجو از دیتابیس
            var dbUsers = LoadUsersFromDatabase(deviceSerialFilter);

            // LoadUsersFromDatabase logs and swallows its own errors and returns the rows read so
            // far, so a database failure with no rows lands here with the same message as an empty
            // result, and _allUsers and the grid stay as they were.
            if (dbUsers == null || dbUsers.Count == 0)
            {
                MessageBox.Show("در دیتابیس هیچ داده‌ای مطابق فیلتر موجود نیست.");
                return;
            }

            // جایگزین کردن لیست کلی با داده‌های دیتابیس
            _allUsers = dbUsers;

            // به‌روزرسانی فیلتر سریال
            RefreshDeviceSerialFilter();

            // بایند فعلی را بر اساس فیلتر
            ApplyCurrentFilter();
        }

        /// <summary>
        /// ذخیره اطلاعات کاربران در جدول IDEnrollInfo با استفاده از Stored Procedure و تبدیل تاریخ به میلادی
        /// </summary>
        private void SaveUsersToDatabase(List<VisibleLightLanSDK.UserData> users)
        {
            // All upserts share one open connection and run without a transaction, so when one
            // call throws, the users handled before it stay written and the rest are skipped.
            try
            {
                using (var conn = new System.Data.SqlClient.SqlConnection(_connectionString))
                {
                    conn.Open();

                    foreach (var user in users)
                    {
                        // A fresh command per user, so each call carries only that user's
                        // parameter set.
                        using (var cmd = new System.Data.SqlClient.SqlCommand("dbo.sp_UpsertDeviceEnrollInfo761", conn))
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;

                            cmd.Parameters.AddWithValue("@DeviceSerial", user.DeviceSerial);
                            cmd.Parameters.AddWithValue("@AccNo", user.accNo);
                            // Nullable reference fields are wrapped as DBNull, because a parameter
                            // whose Value is null is not sent to the procedure at all.
                            cmd.Parameters.AddWithValue("@accName", user.accName ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@Dept", user.dept);
                            cmd.Parameters.AddWithValue("@Password", user.password ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@CardSN", user.cardSN ?? (object)DBNull.Value);

                            // تبدیل تاریخ‌های شمسی به میلادی (فرمت yyyy-MM-dd HH:mm:ss)
                            object validStartDbValue = DBNull.Value;
                            // Empty text and the all-zero placeholder date are stored as NULL; any
                            // other value goes through Calendar.ShamsiToMiladi, and if that
                            // throws, the exception is logged and rethrown like a database error.
                            if (!string.IsNullOrWhiteSpace(user.validStart) && user.validStart != "0000-00-00 00:00:00")
                            {
                                var converted = Calendar.ShamsiToMiladi(user.validStart);
                                validStartDbValue = converted;
                            }

                            object validEndDbValue = DBNull.Value;
                            if (!string.IsNullOrWhiteSpace(user.validEnd) && user.validEnd != "0000-00-00 00:00:00")
                            {
                                var converted = Calendar.ShamsiToMiladi(user.validEnd);
                                validEndDbValue = converted;
                            }
                            cmd.Parameters.AddWithValue("@validStart", validStartDbValue);
                            cmd.Parameters.AddWithValue("@validEnd", validEndDbValue);

                            cmd.Parameters.AddWithValue("@IsManager", user.isManager);
                            cmd.Parameters.AddWithValue("@TimeGroup", user.timeGroup);
                            // Without a face image the face id is sent as -1 whatever faceId1
                            // holds; the send and device-delete paths apply the same rule.
                            cmd.Parameters.AddWithValue("@FaceId1", user.faceImage1 == null ? -1 : user.faceId1);
                            cmd.Parameters.AddWithValue("@FaceImage1", user.faceImage1 ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@FpId1", user.fpId1);
                            cmd.Parameters.AddWithValue("@Fp1", user.fp1 ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@FpId2", user.fpId2);
                            cmd.Parameters.AddWithValue("@Fp2", user.fp2 ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@PalmId", user.palmId);
                            cmd.Parameters.AddWithValue("@PalmInfo", user.palmInfo ?? (object)DBNull.Value);

                            // One round trip per user; a list of N users makes N procedure calls.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so callers can tell that saving failed.
                Log.Error(ex, "");
                // The bare throw keeps the original stack trace for the caller's catch.
                throw;
            }
        }


        /// <summary>
        /// بارگذاری اطلاعات ثبت‌نام کاربران از دیتابیس با استفاده از Stored Procedure
        /// </summary>
        private List<VisibleLightLanSDK.UserData> LoadUsersFromDatabase(string deviceSerial = null)
        {
            // The list is created before the try, so on an error the rows read so far are returned
            // and the exception is only logged.
            var list = new List<VisibleLightLanSDK.UserData>();
            try
            {
                using (var conn = new System.Data.SqlClient.SqlConnection(_connectionString))
                {
                    // A null serial selects every row; any other value, even an empty string, goes
                    // to the by-serial procedure.
                    using (var cmd = new System.Data.SqlClient.SqlCommand(
                        deviceSerial == null
                            ? "dbo.sp_DeviceEnrollInfo761_selectAll"
                            : "dbo.sp_DeviceEnrollInfo761_selectByDeviceSerial",
                        conn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        if (deviceSerial != null)
                        {
                            cmd.Parameters.AddWithValue("@DeviceSerial", deviceSerial);
                        }

                        conn.Open();
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Columns are looked up by name for each row: NULL integers become
                                // 0, NULL strings become null, and dates become text in yyyy-MM-dd
                                // HH:mm:ss, the same layout as the all-zero placeholder that the
                                // send path uses for a missing date. AccNo is read without a NULL
                                // check, so the procedures must return it non-null.
                                var u = new VisibleLightLanSDK.UserData
                                {
                                    accNo = reader.GetInt32(reader.GetOrdinal("AccNo")),
                                    accName = reader.IsDBNull(reader.GetOrdinal("accName")) ? null : reader.GetString(reader.GetOrdinal("accName")),
                                    dept = reader.IsDBNull(reader.GetOrdinal("Dept")) ? 0 : reader.GetInt32(reader.GetOrdinal("Dept")),
                                    password = reader.IsDBNull(reader.GetOrdinal("Password")) ? null : reader.GetString(reader.GetOrdinal("Password")),
                                    cardSN = reader.IsDBNull(reader.GetOrdinal("CardSN")) ? null : reader.GetString(reader.GetOrdinal("CardSN")),
                                    validStart = reader.IsDBNull(reader.GetOrdinal("validStart")) ? null : reader.GetDateTime(reader.GetOrdinal("validStart")).ToString("yyyy-MM-dd HH:mm:ss"),
                                    validEnd = reader.IsDBNull(reader.GetOrdinal("validEnd")) ? null : reader.GetDateTime(reader.GetOrdinal("validEnd")).ToString("yyyy-MM-dd HH:mm:ss"),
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
                                    DeviceSerial = reader.IsDBNull(reader.GetOrdinal("DeviceSerial")) ? null : reader.GetString(reader.GetOrdinal("DeviceSerial"))
                                };

                                // Kept nullable, so a NULL status binds to a blank status cell
                                // instead of a red cross.
                                u.sendStatus = reader.IsDBNull(reader.GetOrdinal("SendStatus")) ? (int?)null : reader.GetInt32(reader.GetOrdinal("SendStatus"));


                                list.Add(u);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return list;
        }

        private async void btnGetFromDevice_Click(object sender, EventArgs e)
        {
            // Disabled for the whole scan so a second click cannot start a parallel read; finally
            // re-enables it on every exit, including the early return below.
            btnGetFromDevice.Enabled = false;
            var users = new List<VisibleLightLanSDK.UserData>();

            try
            {
                var deviceInfo = await _device.GetDeviceInfoAsync();
                // A null device info stops before anything is read, leaving _allUsers and the grid
                // unchanged.
                if (deviceInfo == null)
                {
                    FMessageBox.Show("دریافت اطلاعات دستگاه با خطا مواجه شد.\r\n deviceIp" + _device.Ip);
                    return;
                }
                // regPowCnt sets the initial number of ids probed, starting at id 0.
                int MaxCnt = deviceInfo.regPowCnt;

                for (int id = 0; id < MaxCnt; id++)
                {
                    // Ids are read one at a time, each awaited, so the scan costs one device round
                    // trip per id.
                    var user = await _device.GetUserDataAsync(id, deviceInfo.devSN);
                    if (user == null)
                    {
                        // Each null result extends the scan by one id, up to regPowCnt + 100 ids
                        // in total. For example, with regPowCnt 10 and ids 3 and 7 returning null,
                        // MaxCnt grows to 12 and ids 0 to 11 are read.
                        if (MaxCnt < deviceInfo.regPowCnt + 100)
                            MaxCnt++;
                    }
                    // فقط کاربران معتبر اضافه شوند
                    else if (user.accNo > 0)
                    {
                        // Records with accNo 0 or below are read but dropped.
                        users.Add(user);
                    }
                }
                // ذخیره لیست کامل برای فیلتر
                _allUsers = users;

                // به‌روزرسانی فیلتر سریال
                RefreshDeviceSerialFilter();

                // بایند بر اساس فیلتر فعلی
                ApplyCurrentFilter();

                // The grid shows the users read before the database is written.
                // SaveUsersToDatabase logs its own errors and rethrows them, so a failed upsert
                // skips the success message, and the error is shown instead.
                SaveUsersToDatabase(users);

                // Reached only when the scan, the grid refresh and every upsert finish without an
                // exception.
                MessageBox.Show("اطلاعات کاربران از دستگاه خوانده شد و در دیتابیس ذخیره گردید.");
            }
            catch (Exception ex)
            {
                // Exceptions from the device calls, the grid refresh or the rethrown save error
                // all end here; when the save failed, the grid still shows the users read from the
                // device.
                MessageBox.Show("خطا در دریافت اطلاعات از دستگاه:\n" + ex.Message);
            }
            finally
            {
                btnGetFromDevice.Enabled = true;
            }
        }

        // ارسال رکوردهای انتخاب شده به دستگاه مقصد
        private async void btnSendToOtherDevice_Click(object sender, EventArgs e)
        {
            // Disabled during the whole loop so a second click cannot send the same rows twice;
            // finally restores it, even after the early returns.
            btnSendToOtherDevice.Enabled = false;
            try
            {
                // بررسی اینکه گرید داده‌ای دارد یا نه
                if (dgvUsers.DataSource == null || dgvUsers.Rows.Count == 0)
                {
                    // The grid can be empty after a filter or delete even when a DataSource is
                    // set, so both conditions are checked.
                    MessageBox.Show("هیچ رکوردی در گرید برای ارسال وجود ندارد. ابتدا داده‌ها را از دستگاه یا دیتابیس بارگذاری کنید.");
                    return;
                }

                // فقط ردیف‌هایی که چک‌باکس انتخاب آن‌ها فعال است
                var selectedRows = dgvUsers.Rows
                    .Cast<DataGridViewRow>()
                    .Where(r => Convert.ToBoolean(r.Cells["colSelect"].Value))
                    .ToList();

                // Convert.ToBoolean turns an unset (null) checkbox cell into false, so only ticked
                // rows count. The list is taken before any await, so ticks changed during the send
                // do not change which rows go out.
                if (selectedRows.Count == 0)
                {
                    MessageBox.Show("هیچ رکوردی برای ارسال انتخاب نشده است.");
                    return;
                }
                // ارسال فقط ردیف‌های تیک خورده به دستگاه و ثبت وضعیت
                foreach (var row in selectedRows)
                {
                    // Rows whose bound item is not a UserData are skipped without a message.
                    if (!(row.DataBoundItem is VisibleLightLanSDK.UserData u))
                        continue;

                    // opType 1 and timeGroup 0 are fixed values; a missing date becomes the
                    // all-zero placeholder, the same text SaveUsersToDatabase treats as no date.
                    var sendUser = new VisibleLightLanSDK.UserDataForSend
                    {
                        pass = "",
                        opType = 1,             // 1 = ثبت/بروزرسانی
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

                    if (sendUser.faceImage1 == null)
                        sendUser.faceId1 = -1;

                    // Each user is sent and awaited in turn; a null response or null result counts
                    // as a failure, so a row is marked sent only on a confirmed result.
                    var logResponse = await _device.SetUserDataAsync(sendUser);
                    bool ok = logResponse?.result ?? false;

                    // وضعیت ارسال را در گرید و مدل داده نمایش/ذخیره کن
                    row.Cells["colSendStatus"].Value = ok ? "✓" : "✗";
                    // The cell is updated at once, because the grid is not rebound during the
                    // loop.
                    row.Cells["colSendStatus"].Style.ForeColor = ok ? Color.DarkGreen : Color.Red;

                    // Writing the status onto the shared UserData keeps it after the next rebind,
                    // since BindUsersToGrid rebuilds the cell from sendStatus.
                    u.sendStatus = ok ? 1 : 0;

                    // وضعیت را در دیتابیس هم بروزرسانی کن
                    if (!string.IsNullOrEmpty(u.DeviceSerial))
                    {
                        // Records without a DeviceSerial get no table update.
                        // UpdateSendStatusInDatabase logs and swallows its errors, so the loop
                        // goes on even when the table is not updated.
                        UpdateSendStatusInDatabase(u.DeviceSerial, u.accNo, u.sendStatus.Value);
                    }
                }

                // Shown after the loop whatever the per-row results; the ticks and crosses in the
                // grid report each row.
                MessageBox.Show("ارسال اطلاعات کاربران انتخاب شده به دستگاه انجام شد. نتیجه در ستون وضعیت ارسال و دیتابیس ذخیره شد.");
            }
            catch (Exception ex)
            {
                // An exception from a device call stops the loop; rows handled before it keep
                // their status, and later rows are not sent.
                MessageBox.Show("خطا در ارسال اطلاعات به دستگاه مقصد:\n" + ex.Message);
            }
            finally
            {
                btnSendToOtherDevice.Enabled = true;
            }
        }



        private async void dgvUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and have no bound record.
            if (e.RowIndex < 0) return;

            var column = dgvUsers.Columns[e.ColumnIndex];

            if (column.Name == "colDelete")
            {
                var row = dgvUsers.Rows[e.RowIndex];
                var data = row.DataBoundItem as VisibleLightLanSDK.UserData;
                if (data == null) return;

                // پرسش از کاربر
                var result = MessageBox.Show(
                    $"آیا از حذف کاربر با شماره {data.accNo} از دستگاه {data.DeviceSerial} مطمئن هستید؟",
                    "تایید حذف",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                    return;

                // حذف از دیتابیس
                try
                {
                    // The table delete runs first; if it throws, the catch shows the error and
                    // _allUsers keeps the record. Removal matches DeviceSerial and accNo together,
                    // because the same accNo can appear under several device serials.
                    DeleteUserFromDatabase(data.DeviceSerial, data.accNo);
                    _allUsers.RemoveAll(x => x.DeviceSerial == data.DeviceSerial && x.accNo == data.accNo);
                    // The filter goes back to all devices after a delete, and the grid is rebound
                    // from the reduced _allUsers.
                    RefreshDeviceSerialFilter();
                    ApplyCurrentFilter();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطا در حذف رکورد از دیتابیس:\n" + ex.Message);
                }

                return;
            }
            if (column.Name == "colDeleteFromDevice")
            {
                var row = dgvUsers.Rows[e.RowIndex];
                var data = row.DataBoundItem as VisibleLightLanSDK.UserData;
                if (data == null) return;

                var result = MessageBox.Show(
                    $"آیا از حذف کاربر با شماره {data.accNo} از دستگاه مطمئن هستید؟",
                    "تایید حذف از دستگاه",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                    return;

                try
                {
                    // A device delete reuses the send payload with opType 0; the user fields are
                    // filled the same way as for a send.
                    var deleteUser = new VisibleLightLanSDK.UserDataForSend
                    {
                        pass = "",
                        opType = 0,
                        accNo = data.accNo,
                        name = data.accName,
                        dept = data.dept,
                        Password = data.password,
                        beginExpDate = data.validStart ?? "0000-00-00 00:00:00",
                        endExpDate = data.validEnd ?? "0000-00-00 00:00:00",
                        isManager = data.isManager,
                        cardSN = data.cardSN,
                        timeGroup = 0,
                        faceId1 = data.faceId1,
                        faceImage1 = data.faceImage1,
                        fpId1 = data.fpId1,
                        fp1 = data.fp1,
                        fpId2 = data.fpId2,
                        fp2 = data.fp2,
                        palmId = data.palmId,
                        palmInfo = data.palmInfo
                    };
                    if (deleteUser.faceImage1 == null)
                        deleteUser.faceId1 = -1;
                    var response = await _device.SetUserDataAsync(deleteUser);

                    bool deletedFromDevice = response?.result ?? false;
                    // Only a confirmed result changes anything: the row gets a tick, and
                    // sendStatus becomes 0 on the record and, when DeviceSerial is set, in the
                    // table, so the next rebind shows that row with a red cross.
                    if (deletedFromDevice)
                    {
                        row.Cells["colSendStatus"].Value = deletedFromDevice ? "✓" : "✗";
                        row.Cells["colSendStatus"].Style.ForeColor = deletedFromDevice ? Color.DarkGreen : Color.Red;
                        data.sendStatus = 0;

                        if (!string.IsNullOrEmpty(data.DeviceSerial))
                        {
                            UpdateSendStatusInDatabase(data.DeviceSerial, data.accNo, 0);
                        }
                        MessageBox.Show("حذف کاربر از دستگاه با موفقیت انجام شد.");
                    }
                    else
                    {
                        // On failure the device's message, or empty text for a null response, is
                        // shown, and nothing on the record or in the table changes.
                        MessageBox.Show("حذف کاربر از دستگاه ناموفق بود:\n" + response?.message);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطا در حذف کاربر از دستگاه:\n" + ex.Message);
                }
            }
            if (column.Name == "colSelect")
            {
                // Commits the checkbox at once; otherwise the new value stays in edit mode until
                // the cell loses focus, and the send handler reading colSelect could miss the last
                // tick.
                dgvUsers.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// حذف رکورد کاربر از دیتابیس (براساس DeviceSerial و AccNo) با استفاده از یک Stored Procedure اختصاصی
        /// </summary>
        private void DeleteUserFromDatabase(string deviceSerial, int accNo)
        {
            // Errors are logged and rethrown so the grid handler keeps the record in _allUsers and
            // shows the error.
            try
            {
                using (var conn = new System.Data.SqlClient.SqlConnection(_connectionString))
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand("dbo.sp_DeviceEnrollInfo761_delete", conn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@DeviceSerial", deviceSerial);
                        cmd.Parameters.AddWithValue("@AccNo", accNo);

                        conn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// به‌روزرسانی لیست سریال دستگاه‌ها در فیلتر بر اساس _allUsers
        /// </summary>
        private void RefreshDeviceSerialFilter()
        {
            // With no list there are no serials to offer, so the combo box is left as it is.
            if (_allUsers == null) return;

            // Blank serials are dropped, duplicates removed, and the rest sorted with the default
            // string comparer.
            var serials = _allUsers
                .Select(u => u.DeviceSerial)
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct()
                .OrderBy(s => s)
                .ToList();

            // Clearing the items resets SelectedIndex to -1, so setting it to 0 below raises
            // SelectedIndexChanged, which already rebinds the grid through ApplyCurrentFilter;
            // callers that also call ApplyCurrentFilter bind twice. Any earlier serial choice is
            // lost.
            cmbDeviceSerialFilter.Items.Clear();
            // Item 0 is the all-devices label; btnViewDb_Click and ApplyCurrentFilter compare
            // against this exact text, so all three copies must stay identical.
            cmbDeviceSerialFilter.Items.Add("همه دستگاه‌ها");
            foreach (var s in serials)
                cmbDeviceSerialFilter.Items.Add(s);

            cmbDeviceSerialFilter.SelectedIndex = 0;
        }

        // رخداد تغییر فیلتر سریال دستگاه
        private void cmbDeviceSerialFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs for user picks and for the reset in RefreshDeviceSerialFilter alike.
            ApplyCurrentFilter();
        }

        private void miSelectAll_Click(object sender, EventArgs e)
        {
            // Sets the cells directly; the ticks last until the next rebind, which unticks every
            // row.
            foreach (DataGridViewRow r in dgvUsers.Rows)
            {
                r.Cells["colSelect"].Value = true;
            }
        }

        private void miDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in dgvUsers.Rows)
            {
                r.Cells["colSelect"].Value = false;
            }
        }

        /// <summary>
        /// بروزرسانی وضعیت ارسال در دیتابیس (براساس DeviceSerial و AccNo)
        /// </summary>
        private void UpdateSendStatusInDatabase(string deviceSerial, int accNo, int sendStatus)
        {
            // Errors are logged only and not rethrown, so callers go on as if the status had been
            // stored.
            try
            {
                using (var conn = new System.Data.SqlClient.SqlConnection(_connectionString))
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand(
                        "dbo.sp_DeviceEnrollInfo761_UpdateSendStatus", conn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DeviceSerial", deviceSerial);
                        cmd.Parameters.AddWithValue("@AccNo", accNo);
                        cmd.Parameters.AddWithValue("@SendStatus", sendStatus);

                        conn.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        // تابعی برای اعمال فعلی فیلتر روی _allUsers و بایند به گرید
        private void ApplyCurrentFilter()
        {
            // A null list clears the grid instead of binding nothing.
            if (_allUsers == null)
            {
                dgvUsers.DataSource = null;
                return;
            }

            var selected = cmbDeviceSerialFilter.SelectedItem as string;

            IEnumerable<VisibleLightLanSDK.UserData> filtered;
            // A null or empty selection, or the all-devices label, shows every record; otherwise
            // only records whose DeviceSerial equals the chosen text exactly.
            if (!string.IsNullOrEmpty(selected) && selected != "همه دستگاه‌ها")
            {
                filtered = _allUsers.Where(u => u.DeviceSerial == selected);
            }
            else
            {
                filtered = _allUsers;
            }

            // ToList copies the filtered sequence into a new list of the same UserData objects, so
            // the grid's list can be rebound or reset without touching _allUsers.
            BindUsersToGrid(filtered.ToList());
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the context menu; the Form base then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: places the grid, buttons, label and combo box in panelEx1 and wires the
        /// button, menu and combo events. The grid settings set here are partly overridden by
        /// ConfigureGrid afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgvUsers = new System.Windows.Forms.DataGridView();
            this.dgvContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmbDeviceSerialFilter = new System.Windows.Forms.ComboBox();
            this.lblDeviceSerialFilter = new System.Windows.Forms.Label();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.btnSendToOtherDevice = new DevComponents.DotNetBar.ButtonX();
            this.btnGetFromDevice = new DevComponents.DotNetBar.ButtonX();
            this.btnViewDb = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUsers)).BeginInit();
            this.dgvContextMenu.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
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
            this.dgvUsers.Location = new System.Drawing.Point(3, 42);
            this.dgvUsers.Name = "dgvUsers";
            this.dgvUsers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.dgvUsers.Size = new System.Drawing.Size(1329, 560);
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
            // cmbDeviceSerialFilter
            // 
            this.cmbDeviceSerialFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDeviceSerialFilter.FormattingEnabled = true;
            this.cmbDeviceSerialFilter.Location = new System.Drawing.Point(591, 11);
            this.cmbDeviceSerialFilter.Name = "cmbDeviceSerialFilter";
            this.cmbDeviceSerialFilter.Size = new System.Drawing.Size(250, 21);
            this.cmbDeviceSerialFilter.TabIndex = 5;
            this.cmbDeviceSerialFilter.SelectedIndexChanged += new System.EventHandler(this.cmbDeviceSerialFilter_SelectedIndexChanged);
            // 
            // lblDeviceSerialFilter
            // 
            this.lblDeviceSerialFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDeviceSerialFilter.AutoSize = true;
            this.lblDeviceSerialFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDeviceSerialFilter.ForeColor = System.Drawing.Color.Blue;
            this.lblDeviceSerialFilter.Location = new System.Drawing.Point(847, 14);
            this.lblDeviceSerialFilter.Name = "lblDeviceSerialFilter";
            this.lblDeviceSerialFilter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblDeviceSerialFilter.Size = new System.Drawing.Size(164, 13);
            this.lblDeviceSerialFilter.TabIndex = 4;
            this.lblDeviceSerialFilter.Text = "فیلتر بر اساس سریال دستگاه:";
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.dgvUsers);
            this.panelEx1.Controls.Add(this.btnSendToOtherDevice);
            this.panelEx1.Controls.Add(this.lblDeviceSerialFilter);
            this.panelEx1.Controls.Add(this.btnGetFromDevice);
            this.panelEx1.Controls.Add(this.cmbDeviceSerialFilter);
            this.panelEx1.Controls.Add(this.btnViewDb);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1335, 605);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 9;
            // 
            // btnSendToOtherDevice
            // 
            this.btnSendToOtherDevice.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSendToOtherDevice.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnSendToOtherDevice.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSendToOtherDevice.ImageFixedSize = new System.Drawing.Size(30, 30);
            this.btnSendToOtherDevice.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnSendToOtherDevice.Location = new System.Drawing.Point(13, 7);
            this.btnSendToOtherDevice.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSendToOtherDevice.Name = "btnSendToOtherDevice";
            this.btnSendToOtherDevice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSendToOtherDevice.Size = new System.Drawing.Size(250, 29);
            this.btnSendToOtherDevice.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnSendToOtherDevice.TabIndex = 4;
            this.btnSendToOtherDevice.Text = "ارسال رکوردهای منتخب به دستگاه";
            this.btnSendToOtherDevice.Click += new System.EventHandler(this.btnSendToOtherDevice_Click);
            // 
            // btnGetFromDevice
            // 
            this.btnGetFromDevice.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnGetFromDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetFromDevice.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnGetFromDevice.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetFromDevice.ImageFixedSize = new System.Drawing.Size(30, 30);
            this.btnGetFromDevice.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnGetFromDevice.Location = new System.Drawing.Point(1075, 7);
            this.btnGetFromDevice.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGetFromDevice.Name = "btnGetFromDevice";
            this.btnGetFromDevice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnGetFromDevice.Size = new System.Drawing.Size(250, 29);
            this.btnGetFromDevice.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnGetFromDevice.TabIndex = 0;
            this.btnGetFromDevice.Text = "   دریافت کاربران از دستگاه و درج در دیتابیس ";
            this.btnGetFromDevice.Click += new System.EventHandler(this.btnGetFromDevice_Click);
            // 
            // btnViewDb
            // 
            this.btnViewDb.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnViewDb.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnViewDb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnViewDb.ImageFixedSize = new System.Drawing.Size(30, 30);
            this.btnViewDb.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnViewDb.Location = new System.Drawing.Point(414, 7);
            this.btnViewDb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnViewDb.Name = "btnViewDb";
            this.btnViewDb.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnViewDb.Size = new System.Drawing.Size(170, 29);
            this.btnViewDb.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnViewDb.TabIndex = 3;
            this.btnViewDb.Text = "مشاهده داده های دیتابیس";
            this.btnViewDb.Click += new System.EventHandler(this.btnViewDb_Click);
            // 
            // FrmDeviceEnrollInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1335, 605);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "FrmDeviceEnrollInfo";
            this.Text = "فرم ارسال و دریافت اطلاعات ثبت نام پرسنل";
            ((System.ComponentModel.ISupportInitialize)(this.dgvUsers)).EndInit();
            this.dgvContextMenu.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
