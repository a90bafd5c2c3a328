/*
 * Edits one attendance device record in a WinForms dialog: device number, name, serial,
 * description, colour, connection mode, TCP options and a model chosen from a grid of image tiles.
 * On load, LoadDataAsync obtains the record and FillForm copies it into the controls. Each action
 * button runs ValidateFormAsync, then FillClsDevice copies the controls back into that same record
 * before it is saved, tested or used to receive data. _clsDeviceInfo is the state every handler
 * shares, so it must be set before FillForm and refreshed by FillClsDevice before any device call.
 * After a successful save, NP761Plus devices are also told where to send their logs.
 */
using BehComponents;
using FormCustom;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDevices.DALNENOREbio;
using TimeAttendanceDAL.Dal.Device.DALNENOREbio;
using TimeAttendanceUI.Properties;
using TimeAttendanceUI.UC;
using TimeAttendanceUI.UC.Base;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Forms.Device
{
    /// <summary>
    /// The constructor used sets the mode: add (no id), edit (id loaded later) or read-only detail
    /// (record passed in, Accept disabled).
    /// </summary>
    public class FrmDevice : BaseForm
    {
        /// <summary>
        /// The one device record the form reads from and writes into; it stays null until
        /// LoadDataAsync runs, unless the detail constructor supplied it.
        /// </summary>
        private TimeAttendanceDAL.Dal.Device.DeviceInfo _clsDeviceInfo;
        /// <summary>
        /// Record id for edit mode; zero makes LoadDataAsync create a new record instead of
        /// fetching one.
        /// </summary>
        private int _id;
        /// <summary>
        /// Set once by Dispose so that later Dispose calls return at once.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Token source shared by form load, connection test and data receive. Each of these
        /// cancels the previous token before making a new one, so starting one cancels whichever of
        /// the others still holds it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Save token; each Accept click cancels the previous one and replaces it.
        /// </summary>
        private CancellationTokenSource _SaveToken;
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _GetTaradodToken;
        /// <summary>
        /// ActiveX control that CreateBpc builds at run time rather than InitializeComponent.
        /// </summary>
        public AxSBXPCLib.AxSBXPC bpc;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtName;
        private DevComponents.DotNetBar.PanelEx PanelTcp;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtPort;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtIP;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtPass;
        private System.Windows.Forms.RadioButton RbtnLan;
        private System.Windows.Forms.RadioButton RbtnUsb;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
        private DevComponents.DotNetBar.LabelX labelX9;
        private DevComponents.DotNetBar.ButtonX BtnTestConnection;
        private System.Windows.Forms.NumericUpDown NumCount;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbAutoRecieve;
        private System.Windows.Forms.NumericUpDown numCodeDevice;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevComponents.DotNetBar.ButtonX BtnRecieve;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDIEC160;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDIETC132;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDIN1;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDIRN1;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDINP2815;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDINP302;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDINP395;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDINP586;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDIZKT;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDIRETC132;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDINP261;
        private DevComponents.DotNetBar.Controls.CheckBoxX chBxPassword;
        private DevComponents.DotNetBar.Controls.CheckBoxX chbAutoSetDateTime;
        private DevComponents.DotNetBar.LabelX lblPortDesc;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbNewTaradodOnly;
        private System.Windows.Forms.RadioButton RbtnWan;
        private DevComponents.DotNetBar.Controls.TextBoxX TbxSerial;
        private DevComponents.DotNetBar.LabelX labelX10;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucDINP587;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucNP255;
        private DevComponents.DotNetBar.ButtonX BtnManageEnroll;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucNP290;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucNP550;
        private DevComponents.DotNetBar.Controls.TextBoxX TbxPortRealTime;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkRealTimeDevice;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucNP770;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucNP756P;
        private TimeAttendanceUI.UC.Base.UCDeviceImg ucNP761P;
        private DevComponents.DotNetBar.PanelEx pnlColor;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private DevComponents.DotNetBar.LabelX LblCallBack;
        private System.Windows.Forms.ComboBox CmbCallBack;
        private System.Windows.Forms.PictureBox infoBoxCallBack;
        private System.Windows.Forms.PictureBox pictureBoxLoading;
        private System.Windows.Forms.PictureBox PbColorTaradod;

        /// <summary>
        /// Reports the form as disposed as soon as its own Dispose has run, even before the base
        /// flag is set.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Title key; each constructor replaces it, and FrmDevice_Load translates it before
        /// assigning Text.
        /// </summary>
        private string frm_Text = "[دستگاه]";

        #region Add

        /// <summary>
        /// Add mode: _id stays 0 and _clsDeviceInfo null, so LoadDataAsync creates a new record. A
        /// failure in InitializeComponent is logged, not thrown.
        /// </summary>
        public FrmDevice(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                frm_Text = "[افزودن دستگاه جدید]";
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        #endregion

        #region edit
        /// <summary>
        /// Edit mode: only the id is stored here; the record is fetched asynchronously in
        /// LoadDataAsync.
        /// </summary>
        public FrmDevice(string contextGuid, int id) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _id = id;
                frm_Text = "[ویرایش دستگاه]";
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        #endregion

        #region Detail
        /// <summary>
        /// Detail mode: the passed record is used as is, because LoadDataAsync skips fetching when
        /// one exists. Accept starts disabled, so the guard in BtnAccept_Click ignores both clicks
        /// and F5.
        /// </summary>
        public FrmDevice(string contextGuid, TimeAttendanceDAL.Dal.Device.DeviceInfo pDeviceInfo) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _clsDeviceInfo = pDeviceInfo;
                BtnAccept.Enabled = false;
                BtnRecieve.Enabled = true;
                frm_Text = "[مشاهده لاگ عملکرد کاربران ( قفط خواندنی ) اطلاعات دستگاه]";
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
        #endregion

        /// <summary>
        /// Builds the ActiveX control in code. BeginInit/EndInit bracket the property assignments
        /// so the OcxState restored from the form's resources is applied as one initialisation. The
        /// control is added to Controls before DotNET is called. Any error is logged and the form
        /// carries on without it.
        /// </summary>
        public void CreateBpc()
        {
            try
            {
                bpc = new AxSBXPCLib.AxSBXPC();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDevice));
                ((System.ComponentModel.ISupportInitialize)(this.bpc)).BeginInit();
                this.bpc.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("bpc.OcxState")));
                this.bpc.Enabled = true;
                this.bpc.Location = new System.Drawing.Point(10, 9);
                this.bpc.Name = "bpc";
                this.bpc.Size = new System.Drawing.Size(100, 50);
                this.bpc.TabIndex = 37;
                this.Controls.Add(this.bpc);
                ((System.ComponentModel.ISupportInitialize)(this.bpc)).EndInit();

                bpc.DotNET();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Runs from FrmDevice_Load. It picks the record source in this order: a record given to
        /// the detail constructor wins; otherwise a positive _id is loaded from the store;
        /// otherwise a new record gets the number from LastDeviceNoAsync and a default name built
        /// from it. Failures are logged and not rethrown.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                CreateBpc();
                if (_clsDeviceInfo == null)
                {
                    if (_id > 0)
                    {
                        _clsDeviceInfo = await TimeAttendanceDAL.Dal.Device.DeviceInfo.GetByIdAsync(ContextGuid, _id, token);
                    }
                    else //add
                    {
                        _clsDeviceInfo = new TimeAttendanceDAL.Dal.Device.DeviceInfo(ContextGuid);
                        // The result is narrowed to short to fit DeviceNo. For example, if
                        // LastDeviceNoAsync returns 4, DeviceNo becomes 4 and the default name on
                        // the next line ends in 4.
                        _clsDeviceInfo.DeviceNo = (short)await _clsDeviceInfo.LastDeviceNoAsync(token);
                        _clsDeviceInfo.DeviceName = string.Format("دستگاه {0}", _clsDeviceInfo.DeviceNo);
                    }
                }

                numCodeDevice.Focus();
                FillForm();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the record into the controls, so _clsDeviceInfo must already be set. Checking a
        /// connection radio button here raises RbtnConnectionTypes_CheckedChanged, which also reads
        /// the record to fill the TCP panel.
        /// </summary>
        private void FillForm()
        {
            try
            {
                TxtName.Text = _clsDeviceInfo.DeviceName;
                TbxSerial.Text = _clsDeviceInfo.SerialNumberStr;
                // numCodeDevice has Minimum 1, so any stored number of 1 or less shows as 1. For
                // example, DeviceNo 7 shows 7, while DeviceNo 0 on a fresh record shows 1.
                numCodeDevice.Value = 1;
                if (_clsDeviceInfo.DeviceNo > 1)
                    numCodeDevice.Value = _clsDeviceInfo.DeviceNo;
                TxtDesc.Text = _clsDeviceInfo.Desc;

                BtnRecieve.Enabled = false;
                BtnTestConnection.Enabled = false;

                // The stored colour string must be in a form ColorTranslator.FromHtml accepts,
                // such as a known name or a '#' hex value; that is what FillClsDevice writes back.
                PbColorTaradod.BackColor = System.Drawing.ColorTranslator.FromHtml(_clsDeviceInfo.DeviceColor);
                // The callback IP controls start hidden and are shown again below only for the
                // NP761P model. The list is filled regardless, so a later switch to that model can
                // show it.
                ActiveCmbCallBackIps(false);
                LoadCmbCallBackIps();

                #region USB
                // Users whose attendance access level is at or below Inventory are locked to USB:
                // LAN and WAN are unchecked and disabled, whatever transfer mode is stored.
                if ((UserAttendance.SelectedUser.AccessLevelMerg.LevelHozor) <= UserPermission.AccessLevelEnum.Inventory)
                {
                    RbtnUsb.Checked = true;
                    BtnRecieve.Enabled = true;
                    BtnTestConnection.Enabled = true;
                    RbtnLan.Checked = RbtnLan.Enabled = false;
                    RbtnWan.Checked = RbtnWan.Enabled = false;
                }
                else
                {
                    // For other users the stored transfer mode picks the radio button. LAN and USB
                    // enable test and receive, WAN disables both, and an unlisted mode keeps the
                    // disabled state set above.
                    switch (_clsDeviceInfo.TransferMode)
                    {
                        case TypeConnection.Lan:
                            RbtnLan.Checked = true;
                            ChkRealTimeDevice.Checked = _clsDeviceInfo.UseRealTime;

                            BtnRecieve.Enabled = true;
                            BtnTestConnection.Enabled = true;
                            break;
                        case TypeConnection.Usb:
                            RbtnUsb.Checked = true;
                            BtnRecieve.Enabled = true;
                            BtnTestConnection.Enabled = true;
                            break;
                        case TypeConnection.Wan:
                            RbtnWan.Checked = true;
                            BtnTestConnection.Enabled = false;
                            BtnRecieve.Enabled = false;
                            break;
                    }
                }
                #endregion USB

                #region Model
                // Ticks the tile matching the stored model; an unlisted model leaves every tile as
                // it was. Only NP761P also shows the callback IP controls.
                switch (_clsDeviceInfo.Model)
                {
                    case DeviceModelEnumType.DIEC160:
                        ucDIEC160.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DIETC132:
                        ucDIETC132.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DIN1:
                        ucDIN1.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DIRETC132:
                        ucDIRETC132.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DIRN1:
                        ucDIRN1.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DINP2815:
                        ucDINP2815.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DINP302:
                        ucDINP302.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DINP261:
                        ucDINP261.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DINP395:
                        ucDINP395.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DINP586:
                        ucDINP586.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DINP587:
                        ucDINP587.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.DIZKT:
                        ucDIZKT.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.NP255:
                        ucNP255.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.NP290:
                        ucNP290.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.NP550:
                        ucNP550.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.NP770:
                        ucNP770.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.NP756P:
                        ucNP756P.SetCheckRDBTN(true);
                        break;
                    case DeviceModelEnumType.NP761P:
                        ucNP761P.SetCheckRDBTN(true);
                        ActiveCmbCallBackIps(true);
                        break;
                }
                #endregion Model
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, so one message lists them all.
        /// It checks that the device number is not used by another record, that LAN has an IP, that
        /// the serial has at least five characters, and that real-time mode has a port. An
        /// exception is logged, and the errors found up to that point are returned.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ValidateFormAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The number is read from the spinner, not the record, so the unsaved value on
                // screen is what gets checked.
                var existDeviceByDeviceNo = await TimeAttendanceDAL.Dal.Device.DeviceInfo.GetByDeviceNoAsync(ContextGuid, (short)numCodeDevice.Value, token);
                if (existDeviceByDeviceNo != null)
                {
                    // A new record (Id 0) clashes with any existing device that has this number;
                    // an edited record clashes only with a different one. For example, editing Id
                    // 5 with number 3: a match with Id 5 passes, a match with Id 7 fails.
                    if (_clsDeviceInfo.Id == 0 || existDeviceByDeviceNo.Id != _clsDeviceInfo.Id)
                        res.AddError(EnSystem.Hozor, "[کد دستگاه تکراری یا نامعتبر است]");
                }
                if (RbtnLan.Checked && string.IsNullOrEmpty(TxtIP.Text.Trim()))
                    res.AddError(EnSystem.Hozor, "[فیلد آی پی نباید خالی باشد]");

                // The length is measured before trimming, while FillClsDevice stores the trimmed
                // text; TbxSerial accepts at most 32 characters.
                if (TbxSerial.Text.Length < 5)
                    res.AddError(EnSystem.Hozor, "[سریال دستگاه نامعتبر است]");

                if (ChkRealTimeDevice.Checked && string.IsNullOrEmpty(TbxPortRealTime.Text))
                    res.AddError(EnSystem.Hozor, "پورت tcp را مشخص نمائید");
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        /// <summary>
        /// Copies the controls into _clsDeviceInfo. Unlike the other methods here, it rethrows
        /// after logging, so a parse failure stops the save, test or receive in the caller. Only
        /// the fields of the chosen connection mode are overwritten; all others keep their loaded
        /// values.
        /// </summary>
        private void FillClsDevice()
        {
            try
            {
                // Goes through the spinner's text, for example 12 becomes "12" and then 12. The
                // control's 1 to 999 range keeps the value within short.
                _clsDeviceInfo.DeviceNo = !string.IsNullOrEmpty(numCodeDevice.Value.ToString()) ? short.Parse(numCodeDevice.Value.ToString()) : (short)1;
                _clsDeviceInfo.DeviceName = TxtName.Text.Trim().FixString();
                // A name that is empty after trimming and FixString becomes "device_" plus the
                // number, for example "device_12".
                if (_clsDeviceInfo.DeviceName == "") _clsDeviceInfo.DeviceName = "device_" + _clsDeviceInfo.DeviceNo;
                // An empty description is stored as a single space.
                _clsDeviceInfo.Desc = TxtDesc.Text == "" ? " " : TxtDesc.Text;
                _clsDeviceInfo.SerialNumberStr = TbxSerial.Text.Trim();
                _clsDeviceInfo.DeviceColor = PbColorTaradod.BackColor.Name;

                // اگر رنگ انتخاب شده یک کد رنگی HTML باشد، باید آن را مجدداً به فرمت مناسب تبدیل کنیم
                if (!PbColorTaradod.BackColor.IsNamedColor)
                {
                    // Color.Name gives a known name such as "Red" for named colours and bare hex
                    // digits (alpha first) for custom ones, so only the unnamed hex form gets
                    // the leading '#' that FillForm's ColorTranslator.FromHtml expects back.
                    _clsDeviceInfo.DeviceColor = "#" + _clsDeviceInfo.DeviceColor;
                }

                // Uses the selected list entry first; when nothing is selected, the text typed
                // into the combo box is stored instead.
                _clsDeviceInfo.CallBackIp = CmbCallBack?.SelectedItem?.ToString();
                if (string.IsNullOrEmpty(CmbCallBack?.SelectedItem?.ToString()))
                {
                    _clsDeviceInfo.CallBackIp = CmbCallBack?.Text?.Trim();
                }



                // USB stores only the mode and the password, where "0" means none;
                // UpdateDeviceAsync and BtnManageEnroll_Click read "0" the same way.
                if (RbtnUsb.Checked)
                {
                    _clsDeviceInfo.TransferMode = TypeConnection.Usb;
                    _clsDeviceInfo.CommunicationPass = chBxPassword.Checked ? TxtPass.Text : "0";
                }
                else if (RbtnLan.Checked)
                {
                    _clsDeviceInfo.TransferMode = TypeConnection.Lan;
                    _clsDeviceInfo.Ip = TxtIP.Text;
                    // These parses assume numeric port and count text; a non-numeric value throws
                    // and the catch below logs it and passes it on to the caller.
                    _clsDeviceInfo.TcpPort = int.Parse(TxtPort.Text);
                    _clsDeviceInfo.PortRealtime = int.Parse(TbxPortRealTime.Text);
                    _clsDeviceInfo.CommunicationPass = chBxPassword.Checked ? TxtPass.Text : "0";
                    _clsDeviceInfo.MinCheck = int.Parse(NumCount.Value.ToString());
                    _clsDeviceInfo.AutoRecieve = ChbAutoRecieve.Checked;
                    _clsDeviceInfo.UseRealTime = ChkRealTimeDevice.Checked;
                    _clsDeviceInfo.GetNewTaradodOnly = ChbNewTaradodOnly.Checked;
                    _clsDeviceInfo.AutoSetDateTime = chbAutoSetDateTime.Checked;
                }
                else if (RbtnWan.Checked)
                {
                    // WAN stores only the mode; IP, ports and options keep their earlier values.
                    _clsDeviceInfo.TransferMode = TypeConnection.Wan;
                }
                #region Model
                // The first checked tile in this order sets the model; if no tile is checked, the
                // model keeps its loaded value.
                if (ucDIEC160.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DIEC160;
                }
                else if (ucDIETC132.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DIETC132;
                }
                else if (ucDIN1.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DIN1;
                }
                else if (ucDIRETC132.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DIRETC132;
                }
                else if (ucDIRN1.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DIRN1;
                }
                else if (ucDINP2815.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DINP2815;
                }
                else if (ucDINP302.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DINP302;
                }
                else if (ucDINP261.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DINP261;
                }
                else if (ucDINP395.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DINP395;
                }
                else if (ucDINP586.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DINP586;
                }
                else if (ucDINP587.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DINP587;
                }
                else if (ucDIZKT.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.DIZKT;
                }
                else if (ucNP255.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.NP255;
                }
                else if (ucNP290.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.NP290;
                }
                else if (ucNP550.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.NP550;
                }
                else if (ucNP770.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.NP770;
                }
                else if (ucNP756P.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.NP756P;
                }
                else if (ucNP761P.GetRDBTN.Checked)
                {
                    _clsDeviceInfo.Model = DeviceModelEnumType.NP761P;
                }
                #endregion Model
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Save flow: return at once if Accept is disabled or hidden (detail mode, or a click still
        /// running), then validate, copy the controls into the record and save. On success
        /// UpdateDeviceAsync is started without awaiting, so the dialog closes with OK before the
        /// device is contacted and that call's result is not shown.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            if (!(BtnAccept.Enabled && BtnAccept.Visible)) return;

            try
            {
                // Disabling the button first blocks a second click or F5 while the awaits below
                // are pending; the finally block re-enables it on every path past the guard.
                BtnAccept.Enabled = false;
                // Cancels the token of any earlier save still running before starting this one.
                _SaveToken?.Cancel();
                _SaveToken = new CancellationTokenSource();

                var token = _SaveToken.Token;
                var validateRet = await ValidateFormAsync(token);
                if (validateRet.HasError)
                {
                    Utility.MessageBoxShowError(validateRet.ErrorMessage, ContextGuid);
                    return;
                }

                FillClsDevice();

                #region save to database
                if (await _clsDeviceInfo.SaveAsync(token))
                {
                    _ = UpdateDeviceAsync(_clsDeviceInfo);
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
                else
                {
                    Utility.MessageBoxShowError("[ذخیره مشخصات دستگاه با خطا مواجه شد]", ContextGuid);
                    numCodeDevice.Focus();
                }
                #endregion save to database
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            finally
            {
                BtnAccept.Enabled = true;
            }
        }

        /// <summary>
        /// Acts only for the NP761Plus manufacture type; all other devices get an empty result. A
        /// blank or "0" password means none. After a connectivity check, the device's log callback
        /// is set to a URL built from CallBackIp and PortRealtime when real-time is on, or to a
        /// fixed cloud URL otherwise. Failures become errors in the returned result and are logged.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateDeviceAsync(TimeAttendanceDAL.Dal.Device.DeviceInfo clsDeviceInfo)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (clsDeviceInfo.TypeDeviceManufacture == DeviceManufacture.Lan_VisibleLight_NP761Plus)
                {
                    string password = "";
                    if (clsDeviceInfo.CommunicationPass.Trim().Length > 0 && clsDeviceInfo.CommunicationPass != "0")
                        password = clsDeviceInfo.CommunicationPass;

                    // A new SDK client is made on each call; the form keeps no connection.
                    var np761Plus = new PacketParser.Attendance.SDK.LAN_VisibleLight.VisibleLightLanSDK(clsDeviceInfo.Ip, password);
                    if (!await np761Plus.IsConnectAsync())
                    {
                        return ret.AddError($"ارتباط با دستگاه NP761Plus  با آدرس آی پی {clsDeviceInfo.Ip} میسر نیست");
                    }

                    if (clsDeviceInfo.UseRealTime)
                    {
                        ret.AddReturnedValue(await np761Plus.SetLogCallBackAsync($"http://{clsDeviceInfo.CallBackIp}:{clsDeviceInfo.PortRealtime}", 0));
                    }
                    else
                    {
                        ret.AddReturnedValue(await np761Plus.SetLogCallBackAsync($"http://cloud.example", 0));
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddError(exp.Message);
                Log.Error(exp, "");
            }


            return ret;
        }

        /// <summary>
        /// Closes with Cancel without saving; the record in memory changes only if FillClsDevice
        /// ran for a test or receive.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Keyboard shortcuts: Enter moves focus to the next control in tab order, F5 runs Accept
        /// through PerformClick, and Escape closes with Cancel. Setting Handled keeps these keys
        /// from the focused control.
        /// </summary>
        private void FRMDevice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        e.Handled = true;
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        BtnAccept.PerformClick();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        Close();
                        break;
                }
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Tests the connection with the values on screen: the form is validated and copied into
        /// the record first, so the test uses unsaved edits. It reuses _loadDataToken, which
        /// cancels a receive still holding it. The token reaches only ValidateFormAsync;
        /// TestConnectionAsync gets none.
        /// </summary>
        private async void BtnTestConnection_Click(object sender, EventArgs e)
        {
            if (!BtnTestConnection.Enabled) return;

            BtnTestConnection.Enabled = false;

            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;
                var validateRet = await ValidateFormAsync(token);
                if (validateRet.HasError)
                {
                    Utility.MessageBoxShowError(validateRet.ErrorMessage, ContextGuid);
                    return;
                }

                FillClsDevice();

                var res = await _clsDeviceInfo.TestConnectionAsync();


                // Errors from the test are shown first; a false value then also brings up the
                // general failure message.
                if (res.HasError)
                {
                    Utility.Show(res, ContextGuid);
                }

                if (res.value)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Success, "[ارتباط با موفقیت برقرار شد.]");
                }
                else
                {
                    Utility.MessageBoxShowError("[خطا در برقراری ارتباط : لطفا ارتباط دستگاه و سیستم را بررسی کنید. ]", ContextGuid);
                    return;
                }
            }
            catch (Exception ex)
            {
                Utility.MessageBoxShowError(ex.Message, ContextGuid);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return;
            }
            finally
            {

                BtnTestConnection.Enabled = true;
                TxtName.Focus();
            }
        }

        /// <summary>
        /// Runs on the thread pool, where InvokeRequired is true once the control has a handle, so
        /// the visibility change is passed to the UI thread through Invoke.
        /// </summary>
        private Task ShowLoadingAsync()
        {
            return Task.Run(() =>
            {
                if (pictureBoxLoading.InvokeRequired)
                {
                    pictureBoxLoading.Invoke(new Action(() => pictureBoxLoading.Visible = true));
                }
                else
                {
                    pictureBoxLoading.Visible = true;
                }
            });
        }

        /// <summary>
        /// Same marshalling as ShowLoadingAsync, hiding the image instead.
        /// </summary>
        private Task HideLoadingAsync()
        {
            return Task.Run(() =>
            {
                if (pictureBoxLoading.InvokeRequired)
                {
                    pictureBoxLoading.Invoke(new Action(() => pictureBoxLoading.Visible = false));
                }
                else
                {
                    pictureBoxLoading.Visible = false;
                }
            });
        }

        /// <summary>
        /// Receives data from the device using the settings on screen. The loading image is shown
        /// without awaiting and hidden in finally, and the button stays disabled until then. For
        /// EbioDevice records a FrmEbio is made first: for LAN it gets the IP, port and the
        /// password parsed as an integer, otherwise only the device number. A non-numeric password
        /// throws there and is only logged.
        /// </summary>
        private async void BtnRecieve_Click(object sender, EventArgs e)
        {
            try
            {
                // Not awaited, so validation starts while the image is being shown.
                _ = Task.Run(() => ShowLoadingAsync());
                StringBuilder sb = new StringBuilder();
                BtnRecieve.Enabled = false;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;
                var validateRet = await ValidateFormAsync(token);
                if (validateRet.HasError)
                {
                    if (validateRet.HasError)
                        Utility.MessageBoxShowError(validateRet.ErrorMessage, ContextGuid);

                    return;
                }

                FillClsDevice();

                if (_clsDeviceInfo == null)
                    return;

                FrmEbio frmEbio = null;
                if (_clsDeviceInfo.TypeDeviceManufacture == DeviceManufacture.EbioDevice)
                {
                    frmEbio = _clsDeviceInfo.TransferMode == TypeConnection.Lan ?
                              new FrmEbio(ContextGuid, _clsDeviceInfo.DeviceNo, int.Parse(_clsDeviceInfo.CommunicationPass), _clsDeviceInfo.Ip, _clsDeviceInfo.TcpPort) :
                              new FrmEbio(ContextGuid, _clsDeviceInfo.DeviceNo);
                }

                // Receives with the record just copied from the form and with the shared token, so
                // a test or a new receive cancels it.
                var ret = await _clsDeviceInfo.ReceiveDataAsync(sb, frmEbio, token);
                // Errors come first: when any exist, each is shown as a notification two seconds
                // apart and warnings are skipped. Otherwise each warning is shown the same way.
                // Both cases return before the information message.
                if (ret.HasError || ret.HasWarning)
                {
                    if (ret.HasError)
                    {
                        foreach (string msg in ret.ErrorList)
                        {
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Fail, msg);
                            await Task.Delay(2000);
                        }
                        return;
                    }
                    else
                    {
                        foreach (string msg in ret.WarningList)
                        {
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Warn, msg);
                            await Task.Delay(2000);
                        }
                        return;
                    }
                }

                // Information is shown as a warning-style notification with its own title.
                if (ret.HasInformation)
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Warn, ret.InformationMessage, "[دریافت داده]");
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            finally
            {
                // Awaited so that the image is hidden before the button becomes clickable again.
                await HideLoadingAsync();
                BtnRecieve.Enabled = true;
            }
        }

        /// <summary>
        /// Shared ChangeValue handler for all eighteen model tiles. Each tile is a separate user
        /// control with its own radio button, so this unchecks every tile except the sender to keep
        /// a single model selected. It also resets the port hint to the 5005 default, changes it to
        /// 4370 only for ZKT, and shows the callback IP controls only for NP761P.
        /// </summary>
        private void ucDIEC16_ChangeValue(object sender, EventArgs e)
        {
            try
            {
                lblPortDesc.Text = Utilities.GetTranslate("[پورت پیش فرض 5005]");
                // The cast assumes the sender is a tile's radio button; it is compared below with
                // each tile's GetRDBTN.
                RadioButton btn = (RadioButton)sender;
                if (btn != this.ucDIEC160.GetRDBTN)
                    this.ucDIEC160.SetCheckRDBTN(false);
                if (btn != this.ucDIETC132.GetRDBTN)
                    this.ucDIETC132.SetCheckRDBTN(false);
                if (btn != this.ucDIN1.GetRDBTN)
                    this.ucDIN1.SetCheckRDBTN(false);
                if (btn != this.ucDIRETC132.GetRDBTN)
                    this.ucDIRETC132.SetCheckRDBTN(false);
                if (btn != this.ucDIRN1.GetRDBTN)
                    this.ucDIRN1.SetCheckRDBTN(false);
                if (btn != this.ucDINP2815.GetRDBTN)
                    this.ucDINP2815.SetCheckRDBTN(false);
                if (btn != this.ucDINP302.GetRDBTN)
                    this.ucDINP302.SetCheckRDBTN(false);
                if (btn != this.ucDINP261.GetRDBTN)
                    this.ucDINP261.SetCheckRDBTN(false);
                if (btn != this.ucDINP395.GetRDBTN)
                    this.ucDINP395.SetCheckRDBTN(false);
                if (btn != this.ucDINP586.GetRDBTN)
                    this.ucDINP586.SetCheckRDBTN(false);
                if (btn != this.ucDINP587.GetRDBTN)
                    this.ucDINP587.SetCheckRDBTN(false);
                if (btn != this.ucNP255.GetRDBTN)
                    this.ucNP255.SetCheckRDBTN(false);
                if (btn != this.ucNP290.GetRDBTN)
                    this.ucNP290.SetCheckRDBTN(false);
                if (btn != this.ucNP550.GetRDBTN)
                    this.ucNP550.SetCheckRDBTN(false);
                if (btn != this.ucNP770.GetRDBTN)
                    this.ucNP770.SetCheckRDBTN(false);
                if (btn != this.ucNP756P.GetRDBTN)
                    this.ucNP756P.SetCheckRDBTN(false);
                if (btn != this.ucNP761P.GetRDBTN)
                {
                    this.ucNP761P.SetCheckRDBTN(false);
                    // Leaving NP761P hides the callback controls; they are shown again at the end
                    // only when NP761P is the sender.
                    ActiveCmbCallBackIps(false);
                }
                if (btn != this.ucDIZKT.GetRDBTN)
                    this.ucDIZKT.SetCheckRDBTN(false);
                else
                    lblPortDesc.Text = Utilities.GetTranslate("[پورت پیش فرض 4370]");

                if (btn == this.ucNP761P.GetRDBTN)
                {
                    ActiveCmbCallBackIps(true);
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shows or hides the callback label, the combo box and the help icon together.
        /// </summary>
        private void ActiveCmbCallBackIps(bool visible)
        {
            try
            {
                LblCallBack.Visible = CmbCallBack.Visible = infoBoxCallBack.Visible = visible; ;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Warns only when the box is unticked; ticking it shows nothing.
        /// </summary>
        private void chbAutoSetDateTime_CheckValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbAutoSetDateTime.Checked)
                    return;

                string message = "[توصیه میشود تیک این گزینه حتما گذاشته شود تا هنگام دریافت تردد بصورت اتومات تاریخ و ساعت دستگاه بروزرسانی شود \n و در غیر این صورت بروزرسانی انجام نمیشود]";
                Utility.MessageBoxShowByNotif(true, NotificationEnum.Warn, message);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// A cleared number box is set back to 1, the control's minimum, so the text is never left
        /// empty.
        /// </summary>
        private void numCodeDevice_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(numCodeDevice.Text))
                    return;
                numCodeDevice.Text = "1";
                numCodeDevice.Value = 1;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Wired to all three connection radio buttons, so it runs for the button being unchecked
        /// as well as the one being checked; each run reads the current state, not the sender. LAN
        /// enables the TCP panel and refills it from the record, using defaults for missing values.
        /// Other modes disable the panel, and only USB keeps test and receive enabled.
        /// </summary>
        private void RbtnConnectionTypes_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (RbtnLan.Checked)//Lan
                {
                    PanelTcp.Enabled = true;
                    ChbAutoRecieve.Checked = _clsDeviceInfo.AutoRecieve;
                    ChkRealTimeDevice.Checked = _clsDeviceInfo.UseRealTime;
                    ChbNewTaradodOnly.Checked = _clsDeviceInfo.GetNewTaradodOnly;
                    chbAutoSetDateTime.Checked = _clsDeviceInfo.AutoSetDateTime;

                    // NumCount has Minimum 3, so stored values below 3 are skipped and the control
                    // keeps its current value.
                    if (_clsDeviceInfo.MinCheck >= 3)
                        NumCount.Value = _clsDeviceInfo.MinCheck;

                    // An IP shorter than seven characters, the length of four single digits joined
                    // by dots, is replaced with a default. Ports of 0 or less fall back to 5005,
                    // and an empty password becomes "0".
                    TxtIP.Text = _clsDeviceInfo.Ip.Length < 7 ? "192.168.1.224" : _clsDeviceInfo.Ip;
                    TxtPort.Text = _clsDeviceInfo.TcpPort > 0 ? _clsDeviceInfo.TcpPort.ToString() : "5005";
                    TbxPortRealTime.Text = _clsDeviceInfo.PortRealtime > 0 ? _clsDeviceInfo.PortRealtime.ToString() : "5005";
                    TxtPass.Text = _clsDeviceInfo.CommunicationPass.Length == 0 ? "0" : _clsDeviceInfo.CommunicationPass;
                    // The password box is ticked and editable only when the password is not "0".
                    chBxPassword.Checked = TxtPass.Enabled = TxtPass.Text.Trim() != "0";

                    BtnTestConnection.Enabled = BtnRecieve.Enabled = true;
                }
                else
                {
                    PanelTcp.Enabled = false;
                    BtnTestConnection.Enabled = BtnRecieve.Enabled = (RbtnUsb.Checked ? true : false);
                }
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Fills the callback combo box with this machine's local IPs from Utility.GetLocalIps and
        /// selects the stored callback IP. A stored IP that is no longer local is still added, so
        /// the earlier setting stays selectable.
        /// </summary>
        private void LoadCmbCallBackIps()
        {
            try
            {
                CmbCallBack.Items.Clear();

                var ips = Utility.GetLocalIps(true).Select(ip => ip.ToString()).ToList();

                // اضافه کردن آدرس ذخیره شده در دیتابیس اگر وجود دارد و در لیست فعلی نیست
                if (!string.IsNullOrEmpty(_clsDeviceInfo.CallBackIp) && !ips.Contains(_clsDeviceInfo.CallBackIp))
                {
                    ips.Add(_clsDeviceInfo.CallBackIp);
                }

                CmbCallBack.Items.AddRange(ips.ToArray());

                if (!string.IsNullOrEmpty(_clsDeviceInfo.CallBackIp))
                {
                    // FindStringExact ignores case; the loop below compares exactly.
                    int index = CmbCallBack.FindStringExact(_clsDeviceInfo.CallBackIp);
                    if (index != -1)
                    {
                        CmbCallBack.SelectedIndex = index; // منتخب کردن آی پی بر اساس مقدار موجود در clsDeviceInfo
                    }
                    else
                    {
                        // جستجوی آی پی بدون توجه به اندیس
                        for (int i = 0; i < CmbCallBack.Items.Count; i++)
                        {
                            if (CmbCallBack.Items[i].ToString() == _clsDeviceInfo.CallBackIp)
                            {
                                CmbCallBack.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// The password text can be edited only while its box is ticked; FillClsDevice stores "0"
        /// when it is not.
        /// </summary>
        private void chBxPassword_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TxtPass.Enabled = chBxPassword.Checked;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Startup order: hide the loading image, disable enrollment, load the record, set the
        /// translated title, enable enrollment only for the NP761P model, then fill the controls
        /// from the record. Any exception is logged.
        /// </summary>
        private async void FrmDevice_Load(object sender, EventArgs e)
        {
            try
            {
                pictureBoxLoading.Image = Resources.Time1;
                pictureBoxLoading.Visible = false;
                BtnManageEnroll.Enabled = false;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                await LoadDataAsync(token);

                // The translation is applied here, not in the constructors, and the translated
                // text is kept in frm_Text.
                frm_Text = Utilities.GetTranslate(frm_Text);
                Text = frm_Text;
                if (_clsDeviceInfo.Model == DeviceModelEnumType.NP761P)
                    BtnManageEnroll.Enabled = true;

                FillForm();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Opens the enrollment form without blocking this dialog. It gets an SDK client built from
        /// the stored IP, not the one currently typed.
        /// </summary>
        public void BtnManageEnroll_Click(object sender, EventArgs e)
        {
            try
            {
                // The enrolment form connects with the stored CommunicationPass; a blank or "0"
                // pass means no password and is sent as an empty string.
                string password = "";
                if (!string.IsNullOrWhiteSpace(_clsDeviceInfo.CommunicationPass) && _clsDeviceInfo.CommunicationPass != "0")
                    password = _clsDeviceInfo.CommunicationPass;
                VisibleLightLanSDK manageDevice = new VisibleLightLanSDK(_clsDeviceInfo.Ip, password);
                FrmDeviceEnrollInfo frmEnrollInfo = new FrmDeviceEnrollInfo(ContextGuid, manageDevice);
                frmEnrollInfo.Show();
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Runs its body only once. It cancels and disposes every token source so that pending
        /// awaits see cancellation, then releases components and the base form. Exceptions are
        /// logged, not thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _SaveToken?.Cancel();
                _SaveToken?.Dispose();
                _SaveToken = null;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                _GetTaradodToken?.Cancel();
                _GetTaradodToken?.Dispose();
                _GetTaradodToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Tidies the IP when the box loses focus. Empty text and 15-character text (four
        /// three-digit parts with dots) are left as they are. Otherwise commas and slashes become
        /// dots, and a warning appears when the result does not split into exactly four parts. The
        /// text is kept either way, and ValidateFormAsync checks only that it is not empty.
        /// </summary>
        private void TxtIP_Leave(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(TxtIP.Text))
                    return;

                if (TxtIP.Text.Length == 15)
                    return;

                TxtIP.Text = TxtIP.Text.Replace(',', '.').Replace('/', '.');

                if (TxtIP.Text.Split('.').Length != 4)
                    MessageBoxFarsi.Show("آدرس وارد شده نامعتبر است", "هشدار");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The chosen colour is only displayed here; FillClsDevice turns it into the stored string
        /// on save.
        /// </summary>
        private void pnlColor_Click(object sender, EventArgs e)
        {
            try
            {
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {
                    PbColorTaradod.BackColor = colorDialog1.Color;
                }
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Help text for the callback icon. With real-time reception on, the user must choose their
        /// own machine's IP so records arrive at once. Otherwise records go to a cloud server and
        /// are fetched from there. Each device needs its own port so their records do not mix.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("در صورتیکه تیک تردد آنی فعال باشد");
                sb.AppendLine("بایستی آی پی سیستم خودتان را انتخاب کنید");
                sb.AppendLine("تا ترددها بصورت آنی دریافت شوند");
                sb.AppendLine();

                sb.AppendLine("و اگر تیک تردد آنی فعال نباشد");
                sb.AppendLine("تردد ها به سرور کلود Contoso ارسال خواهد شد");
                sb.AppendLine("و شما از طریق کلود ترددها را دریافت خواهید کرد");
                sb.AppendLine();

                sb.AppendLine("برای هر دستگاه یک شماره پورت یکتا ثبت کنید");
                sb.AppendLine("تا در دریافت ترددهای دستگاهها تداخل نداشته باشید");
                sb.AppendLine();

                MessageBoxFarsi.Show(sb.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Designer layout. The code above relies on these values: RbtnUsb starts checked before
        /// its CheckedChanged handler is attached, PanelTcp starts disabled and the callback
        /// controls hidden. numCodeDevice allows 1 to 999, NumCount 3 to 1500, and TbxSerial 32
        /// characters; TbxPortRealTime shows 7005 until a LAN record refills it. All model tiles
        /// share one ChangeValue handler and all three connection buttons share one CheckedChanged
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.PbColorTaradod = new System.Windows.Forms.PictureBox();
            this.pictureBoxLoading = new System.Windows.Forms.PictureBox();
            this.BtnManageEnroll = new DevComponents.DotNetBar.ButtonX();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.TbxSerial = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.RbtnWan = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.ucDIEC160 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDIETC132 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDIN1 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDINP2815 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDINP302 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDIRETC132 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDIRN1 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDINP261 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDINP395 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDINP586 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDINP587 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucDIZKT = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucNP255 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucNP290 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucNP550 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucNP770 = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucNP756P = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.ucNP761P = new TimeAttendanceUI.UC.Base.UCDeviceImg();
            this.numCodeDevice = new System.Windows.Forms.NumericUpDown();
            this.PanelTcp = new DevComponents.DotNetBar.PanelEx();
            this.infoBoxCallBack = new System.Windows.Forms.PictureBox();
            this.CmbCallBack = new System.Windows.Forms.ComboBox();
            this.TbxPortRealTime = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.ChkRealTimeDevice = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.ChbNewTaradodOnly = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.NumCount = new System.Windows.Forms.NumericUpDown();
            this.chbAutoSetDateTime = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblPortDesc = new DevComponents.DotNetBar.LabelX();
            this.chBxPassword = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.TxtPort = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.ChbAutoRecieve = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.TxtIP = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LblCallBack = new DevComponents.DotNetBar.LabelX();
            this.TxtPass = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.RbtnLan = new System.Windows.Forms.RadioButton();
            this.TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.RbtnUsb = new System.Windows.Forms.RadioButton();
            this.BtnRecieve = new DevComponents.DotNetBar.ButtonX();
            this.BtnTestConnection = new DevComponents.DotNetBar.ButtonX();
            this.pnlColor = new DevComponents.DotNetBar.PanelEx();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.TxtName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PbColorTaradod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoading)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCodeDevice)).BeginInit();
            this.PanelTcp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoBoxCallBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumCount)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.PbColorTaradod);
            this.panelEx1.Controls.Add(this.pictureBoxLoading);
            this.panelEx1.Controls.Add(this.BtnManageEnroll);
            this.panelEx1.Controls.Add(this.labelX10);
            this.panelEx1.Controls.Add(this.TbxSerial);
            this.panelEx1.Controls.Add(this.RbtnWan);
            this.panelEx1.Controls.Add(this.flowLayoutPanel1);
            this.panelEx1.Controls.Add(this.numCodeDevice);
            this.panelEx1.Controls.Add(this.PanelTcp);
            this.panelEx1.Controls.Add(this.RbtnLan);
            this.panelEx1.Controls.Add(this.TxtDesc);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.RbtnUsb);
            this.panelEx1.Controls.Add(this.BtnRecieve);
            this.panelEx1.Controls.Add(this.BtnTestConnection);
            this.panelEx1.Controls.Add(this.pnlColor);
            this.panelEx1.Controls.Add(this.labelX9);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.TxtName);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(-1, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(853, 615);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // PbColorTaradod
            // 
            this.PbColorTaradod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PbColorTaradod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PbColorTaradod.Location = new System.Drawing.Point(439, 529);
            this.PbColorTaradod.Name = "PbColorTaradod";
            this.PbColorTaradod.Size = new System.Drawing.Size(24, 24);
            this.PbColorTaradod.TabIndex = 150;
            this.PbColorTaradod.TabStop = false;
            // 
            // pictureBoxLoading
            // 
            this.pictureBoxLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxLoading.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxLoading.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxLoading.Location = new System.Drawing.Point(444, 117);
            this.pictureBoxLoading.Name = "pictureBoxLoading";
            this.pictureBoxLoading.Size = new System.Drawing.Size(96, 95);
            this.pictureBoxLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxLoading.TabIndex = 143;
            this.pictureBoxLoading.TabStop = false;
            // 
            // BtnManageEnroll
            // 
            this.BtnManageEnroll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnManageEnroll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnManageEnroll.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnManageEnroll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.BtnManageEnroll.Location = new System.Drawing.Point(291, 569);
            this.BtnManageEnroll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnManageEnroll.Name = "BtnManageEnroll";
            this.BtnManageEnroll.Size = new System.Drawing.Size(142, 34);
            this.BtnManageEnroll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnManageEnroll.TabIndex = 19;
            this.BtnManageEnroll.Text = "مدیریت پرسنل دستگاه";
            this.BtnManageEnroll.Click += new System.EventHandler(this.BtnManageEnroll_Click);
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(742, 93);
            this.labelX10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX10.Name = "labelX10";
            this.labelX10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX10.Size = new System.Drawing.Size(107, 21);
            this.labelX10.TabIndex = 0;
            this.labelX10.Text = "[سریال دستگاه] :";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxSerial
            // 
            this.TbxSerial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TbxSerial.Border.Class = "TextBoxBorder";
            this.TbxSerial.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxSerial.Location = new System.Drawing.Point(480, 93);
            this.TbxSerial.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TbxSerial.MaxLength = 32;
            this.TbxSerial.Name = "TbxSerial";
            this.TbxSerial.Size = new System.Drawing.Size(254, 21);
            this.TbxSerial.TabIndex = 3;
            // 
            // RbtnWan
            // 
            this.RbtnWan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnWan.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbtnWan.Location = new System.Drawing.Point(461, 157);
            this.RbtnWan.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.RbtnWan.Name = "RbtnWan";
            this.RbtnWan.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtnWan.Size = new System.Drawing.Size(340, 17);
            this.RbtnWan.TabIndex = 5;
            this.RbtnWan.Text = "[ارتباط از طریق شبکه اینترنت]";
            this.RbtnWan.UseVisualStyleBackColor = true;
            this.RbtnWan.CheckedChanged += new System.EventHandler(this.RbtnConnectionTypes_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.ucDIEC160);
            this.flowLayoutPanel1.Controls.Add(this.ucDIETC132);
            this.flowLayoutPanel1.Controls.Add(this.ucDIN1);
            this.flowLayoutPanel1.Controls.Add(this.ucDINP2815);
            this.flowLayoutPanel1.Controls.Add(this.ucDINP302);
            this.flowLayoutPanel1.Controls.Add(this.ucDIRETC132);
            this.flowLayoutPanel1.Controls.Add(this.ucDIRN1);
            this.flowLayoutPanel1.Controls.Add(this.ucDINP261);
            this.flowLayoutPanel1.Controls.Add(this.ucDINP395);
            this.flowLayoutPanel1.Controls.Add(this.ucDINP586);
            this.flowLayoutPanel1.Controls.Add(this.ucDINP587);
            this.flowLayoutPanel1.Controls.Add(this.ucDIZKT);
            this.flowLayoutPanel1.Controls.Add(this.ucNP255);
            this.flowLayoutPanel1.Controls.Add(this.ucNP290);
            this.flowLayoutPanel1.Controls.Add(this.ucNP550);
            this.flowLayoutPanel1.Controls.Add(this.ucNP770);
            this.flowLayoutPanel1.Controls.Add(this.ucNP756P);
            this.flowLayoutPanel1.Controls.Add(this.ucNP761P);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(422, 551);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // ucDIEC160
            // 
            this.ucDIEC160.AutoSize = true;
            this.ucDIEC160.DeviceName = "EC160";
            this.ucDIEC160.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDIEC160.Location = new System.Drawing.Point(4, 3);
            this.ucDIEC160.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDIEC160.Model = DeviceModelEnumType.DIEC160;
            this.ucDIEC160.Name = "ucDIEC160";
            this.ucDIEC160.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDIEC160.Size = new System.Drawing.Size(89, 81);
            this.ucDIEC160.TabIndex = 1000;
            this.ucDIEC160.TabStop = false;
            this.ucDIEC160.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDIETC132
            // 
            this.ucDIETC132.AutoSize = true;
            this.ucDIETC132.DeviceName = "ETC132";
            this.ucDIETC132.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDIETC132.Location = new System.Drawing.Point(101, 3);
            this.ucDIETC132.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDIETC132.Model = DeviceModelEnumType.DIETC132;
            this.ucDIETC132.Name = "ucDIETC132";
            this.ucDIETC132.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDIETC132.Size = new System.Drawing.Size(89, 81);
            this.ucDIETC132.TabIndex = 1000;
            this.ucDIETC132.TabStop = false;
            this.ucDIETC132.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDIN1
            // 
            this.ucDIN1.DeviceName = "N1";
            this.ucDIN1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDIN1.Location = new System.Drawing.Point(198, 3);
            this.ucDIN1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDIN1.Model = DeviceModelEnumType.DIN1;
            this.ucDIN1.Name = "ucDIN1";
            this.ucDIN1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDIN1.Size = new System.Drawing.Size(86, 82);
            this.ucDIN1.TabIndex = 1000;
            this.ucDIN1.TabStop = false;
            this.ucDIN1.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDINP2815
            // 
            this.ucDINP2815.AutoSize = true;
            this.ucDINP2815.DeviceName = "NP2815";
            this.ucDINP2815.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDINP2815.Location = new System.Drawing.Point(292, 3);
            this.ucDINP2815.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDINP2815.Model = DeviceModelEnumType.DINP2815;
            this.ucDINP2815.Name = "ucDINP2815";
            this.ucDINP2815.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDINP2815.Size = new System.Drawing.Size(89, 81);
            this.ucDINP2815.TabIndex = 1000;
            this.ucDINP2815.TabStop = false;
            this.ucDINP2815.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDINP302
            // 
            this.ucDINP302.AutoSize = true;
            this.ucDINP302.DeviceName = "NP302";
            this.ucDINP302.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDINP302.Location = new System.Drawing.Point(4, 91);
            this.ucDINP302.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDINP302.Model = DeviceModelEnumType.DINP302;
            this.ucDINP302.Name = "ucDINP302";
            this.ucDINP302.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDINP302.Size = new System.Drawing.Size(89, 81);
            this.ucDINP302.TabIndex = 1000;
            this.ucDINP302.TabStop = false;
            this.ucDINP302.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDIRETC132
            // 
            this.ucDIRETC132.AutoSize = true;
            this.ucDIRETC132.DeviceName = "RETC132";
            this.ucDIRETC132.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDIRETC132.Location = new System.Drawing.Point(101, 91);
            this.ucDIRETC132.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDIRETC132.Model = DeviceModelEnumType.DIRETC132;
            this.ucDIRETC132.Name = "ucDIRETC132";
            this.ucDIRETC132.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDIRETC132.Size = new System.Drawing.Size(89, 81);
            this.ucDIRETC132.TabIndex = 1000;
            this.ucDIRETC132.TabStop = false;
            this.ucDIRETC132.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDIRN1
            // 
            this.ucDIRN1.AutoSize = true;
            this.ucDIRN1.DeviceName = "RN1";
            this.ucDIRN1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDIRN1.Location = new System.Drawing.Point(198, 91);
            this.ucDIRN1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDIRN1.Model = DeviceModelEnumType.DIRN1;
            this.ucDIRN1.Name = "ucDIRN1";
            this.ucDIRN1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDIRN1.Size = new System.Drawing.Size(89, 81);
            this.ucDIRN1.TabIndex = 1000;
            this.ucDIRN1.TabStop = false;
            this.ucDIRN1.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDINP261
            // 
            this.ucDINP261.AutoSize = true;
            this.ucDINP261.DeviceName = "NP261";
            this.ucDINP261.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDINP261.Location = new System.Drawing.Point(295, 91);
            this.ucDINP261.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDINP261.Model = DeviceModelEnumType.DINP261;
            this.ucDINP261.Name = "ucDINP261";
            this.ucDINP261.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDINP261.Size = new System.Drawing.Size(89, 81);
            this.ucDINP261.TabIndex = 1000;
            this.ucDINP261.TabStop = false;
            this.ucDINP261.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDINP395
            // 
            this.ucDINP395.AutoSize = true;
            this.ucDINP395.DeviceName = "NP395";
            this.ucDINP395.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDINP395.Location = new System.Drawing.Point(4, 178);
            this.ucDINP395.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDINP395.Model = DeviceModelEnumType.DINP395;
            this.ucDINP395.Name = "ucDINP395";
            this.ucDINP395.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDINP395.Size = new System.Drawing.Size(89, 81);
            this.ucDINP395.TabIndex = 1000;
            this.ucDINP395.TabStop = false;
            this.ucDINP395.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDINP586
            // 
            this.ucDINP586.AutoSize = true;
            this.ucDINP586.DeviceName = "NP586";
            this.ucDINP586.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDINP586.Location = new System.Drawing.Point(101, 178);
            this.ucDINP586.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDINP586.Model = DeviceModelEnumType.DINP586;
            this.ucDINP586.Name = "ucDINP586";
            this.ucDINP586.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDINP586.Size = new System.Drawing.Size(89, 81);
            this.ucDINP586.TabIndex = 1000;
            this.ucDINP586.TabStop = false;
            this.ucDINP586.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDINP587
            // 
            this.ucDINP587.AutoSize = true;
            this.ucDINP587.DeviceName = "NP587";
            this.ucDINP587.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDINP587.Location = new System.Drawing.Point(198, 178);
            this.ucDINP587.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDINP587.Model = DeviceModelEnumType.DINP587;
            this.ucDINP587.Name = "ucDINP587";
            this.ucDINP587.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDINP587.Size = new System.Drawing.Size(89, 81);
            this.ucDINP587.TabIndex = 1000;
            this.ucDINP587.TabStop = false;
            this.ucDINP587.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucDIZKT
            // 
            this.ucDIZKT.AutoSize = true;
            this.ucDIZKT.DeviceName = "ZKT";
            this.ucDIZKT.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucDIZKT.Location = new System.Drawing.Point(295, 178);
            this.ucDIZKT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucDIZKT.Model = DeviceModelEnumType.DIZKT;
            this.ucDIZKT.Name = "ucDIZKT";
            this.ucDIZKT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDIZKT.Size = new System.Drawing.Size(89, 81);
            this.ucDIZKT.TabIndex = 1000;
            this.ucDIZKT.TabStop = false;
            this.ucDIZKT.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucNP255
            // 
            this.ucNP255.AutoSize = true;
            this.ucNP255.DeviceName = "NP255";
            this.ucNP255.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNP255.Location = new System.Drawing.Point(4, 265);
            this.ucNP255.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNP255.Model = DeviceModelEnumType.NP255;
            this.ucNP255.Name = "ucNP255";
            this.ucNP255.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNP255.Size = new System.Drawing.Size(89, 81);
            this.ucNP255.TabIndex = 1001;
            this.ucNP255.TabStop = false;
            this.ucNP255.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucNP290
            // 
            this.ucNP290.AutoSize = true;
            this.ucNP290.DeviceName = "NP290";
            this.ucNP290.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNP290.Location = new System.Drawing.Point(101, 265);
            this.ucNP290.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNP290.Model = DeviceModelEnumType.NP290;
            this.ucNP290.Name = "ucNP290";
            this.ucNP290.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNP290.Size = new System.Drawing.Size(89, 81);
            this.ucNP290.TabIndex = 1002;
            this.ucNP290.TabStop = false;
            this.ucNP290.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucNP550
            // 
            this.ucNP550.AutoSize = true;
            this.ucNP550.DeviceName = "NP550";
            this.ucNP550.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNP550.Location = new System.Drawing.Point(198, 265);
            this.ucNP550.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNP550.Model = DeviceModelEnumType.NP550;
            this.ucNP550.Name = "ucNP550";
            this.ucNP550.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNP550.Size = new System.Drawing.Size(89, 81);
            this.ucNP550.TabIndex = 1003;
            this.ucNP550.TabStop = false;
            this.ucNP550.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucNP770
            // 
            this.ucNP770.AutoSize = true;
            this.ucNP770.DeviceName = "NP770";
            this.ucNP770.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNP770.Location = new System.Drawing.Point(295, 265);
            this.ucNP770.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNP770.Model = DeviceModelEnumType.NP770;
            this.ucNP770.Name = "ucNP770";
            this.ucNP770.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNP770.Size = new System.Drawing.Size(89, 81);
            this.ucNP770.TabIndex = 1004;
            this.ucNP770.TabStop = false;
            this.ucNP770.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucNP756P
            // 
            this.ucNP756P.AutoSize = true;
            this.ucNP756P.DeviceName = "NP756P";
            this.ucNP756P.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNP756P.Location = new System.Drawing.Point(4, 352);
            this.ucNP756P.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNP756P.Model = DeviceModelEnumType.NP756P;
            this.ucNP756P.Name = "ucNP756P";
            this.ucNP756P.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNP756P.Size = new System.Drawing.Size(89, 81);
            this.ucNP756P.TabIndex = 1005;
            this.ucNP756P.TabStop = false;
            this.ucNP756P.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // ucNP761P
            // 
            this.ucNP761P.AutoSize = true;
            this.ucNP761P.DeviceName = "NP761P";
            this.ucNP761P.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNP761P.Location = new System.Drawing.Point(101, 352);
            this.ucNP761P.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNP761P.Model = DeviceModelEnumType.NP761P;
            this.ucNP761P.Name = "ucNP761P";
            this.ucNP761P.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNP761P.Size = new System.Drawing.Size(89, 81);
            this.ucNP761P.TabIndex = 1006;
            this.ucNP761P.TabStop = false;
            this.ucNP761P.ChangeValue += new TimeAttendanceUI.UC.Base.UCDeviceImg.HozorEventHandler(this.ucDIEC16_ChangeValue);
            // 
            // numCodeDevice
            // 
            this.numCodeDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numCodeDevice.ForeColor = System.Drawing.Color.Red;
            this.numCodeDevice.Location = new System.Drawing.Point(661, 10);
            this.numCodeDevice.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numCodeDevice.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numCodeDevice.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCodeDevice.Name = "numCodeDevice";
            this.numCodeDevice.Size = new System.Drawing.Size(74, 21);
            this.numCodeDevice.TabIndex = 0;
            this.numCodeDevice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numCodeDevice.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCodeDevice.Leave += new System.EventHandler(this.numCodeDevice_Leave);
            // 
            // PanelTcp
            // 
            this.PanelTcp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelTcp.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelTcp.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelTcp.Controls.Add(this.infoBoxCallBack);
            this.PanelTcp.Controls.Add(this.CmbCallBack);
            this.PanelTcp.Controls.Add(this.TbxPortRealTime);
            this.PanelTcp.Controls.Add(this.labelX2);
            this.PanelTcp.Controls.Add(this.ChkRealTimeDevice);
            this.PanelTcp.Controls.Add(this.labelX8);
            this.PanelTcp.Controls.Add(this.ChbNewTaradodOnly);
            this.PanelTcp.Controls.Add(this.NumCount);
            this.PanelTcp.Controls.Add(this.chbAutoSetDateTime);
            this.PanelTcp.Controls.Add(this.lblPortDesc);
            this.PanelTcp.Controls.Add(this.chBxPassword);
            this.PanelTcp.Controls.Add(this.TxtPort);
            this.PanelTcp.Controls.Add(this.ChbAutoRecieve);
            this.PanelTcp.Controls.Add(this.labelX4);
            this.PanelTcp.Controls.Add(this.TxtIP);
            this.PanelTcp.Controls.Add(this.LblCallBack);
            this.PanelTcp.Controls.Add(this.TxtPass);
            this.PanelTcp.Controls.Add(this.labelX3);
            this.PanelTcp.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelTcp.Enabled = false;
            this.PanelTcp.Location = new System.Drawing.Point(443, 215);
            this.PanelTcp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.PanelTcp.Name = "PanelTcp";
            this.PanelTcp.Size = new System.Drawing.Size(376, 301);
            this.PanelTcp.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelTcp.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelTcp.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelTcp.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelTcp.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelTcp.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.PanelTcp.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelTcp.Style.GradientAngle = 90;
            this.PanelTcp.TabIndex = 8;
            // 
            // infoBoxCallBack
            // 
            this.infoBoxCallBack.BackColor = System.Drawing.Color.Transparent;
            this.infoBoxCallBack.BackgroundImage = global::TimeAttendanceUI.Properties.Resources.question;
            this.infoBoxCallBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.infoBoxCallBack.Cursor = System.Windows.Forms.Cursors.Help;
            this.infoBoxCallBack.Location = new System.Drawing.Point(106, 61);
            this.infoBoxCallBack.Name = "infoBoxCallBack";
            this.infoBoxCallBack.Size = new System.Drawing.Size(20, 20);
            this.infoBoxCallBack.TabIndex = 19;
            this.infoBoxCallBack.TabStop = false;
            this.infoBoxCallBack.Visible = false;
            this.infoBoxCallBack.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // CmbCallBack
            // 
            this.CmbCallBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CmbCallBack.FormattingEnabled = true;
            this.CmbCallBack.Location = new System.Drawing.Point(132, 61);
            this.CmbCallBack.Name = "CmbCallBack";
            this.CmbCallBack.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CmbCallBack.Size = new System.Drawing.Size(120, 21);
            this.CmbCallBack.TabIndex = 18;
            this.CmbCallBack.Text = "127.0.0.1";
            this.CmbCallBack.Visible = false;
            // 
            // TbxPortRealTime
            // 
            this.TbxPortRealTime.Border.Class = "TextBoxBorder";
            this.TbxPortRealTime.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxPortRealTime.Location = new System.Drawing.Point(132, 34);
            this.TbxPortRealTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TbxPortRealTime.Name = "TbxPortRealTime";
            this.TbxPortRealTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TbxPortRealTime.Size = new System.Drawing.Size(120, 21);
            this.TbxPortRealTime.TabIndex = 17;
            this.TbxPortRealTime.Text = "7005";
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(259, 34);
            this.labelX2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(105, 21);
            this.labelX2.TabIndex = 16;
            this.labelX2.Text = "پورت سرور : ";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // ChkRealTimeDevice
            // 
            this.ChkRealTimeDevice.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkRealTimeDevice.Location = new System.Drawing.Point(42, 10);
            this.ChkRealTimeDevice.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ChkRealTimeDevice.Name = "ChkRealTimeDevice";
            this.ChkRealTimeDevice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChkRealTimeDevice.Size = new System.Drawing.Size(316, 21);
            this.ChkRealTimeDevice.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChkRealTimeDevice.TabIndex = 15;
            this.ChkRealTimeDevice.Text = "دریافت لحظه ای تردد ها از دستگاه";
            // 
            // labelX8
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(34, 200);
            this.labelX8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(51, 21);
            this.labelX8.TabIndex = 0;
            this.labelX8.Text = "[دقیقه]";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // ChbNewTaradodOnly
            // 
            this.ChbNewTaradodOnly.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbNewTaradodOnly.Location = new System.Drawing.Point(42, 231);
            this.ChbNewTaradodOnly.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ChbNewTaradodOnly.Name = "ChbNewTaradodOnly";
            this.ChbNewTaradodOnly.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbNewTaradodOnly.Size = new System.Drawing.Size(316, 21);
            this.ChbNewTaradodOnly.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbNewTaradodOnly.TabIndex = 13;
            this.ChbNewTaradodOnly.Text = "[هنگام دریافت اطلاعات فقط ترددهای جدید دریافت شود]";
            // 
            // NumCount
            // 
            this.NumCount.Location = new System.Drawing.Point(97, 200);
            this.NumCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.NumCount.Maximum = new decimal(new int[] { 1500, 0, 0, 0 });
            this.NumCount.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.NumCount.Name = "NumCount";
            this.NumCount.Size = new System.Drawing.Size(46, 21);
            this.NumCount.TabIndex = 12;
            this.NumCount.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // chbAutoSetDateTime
            // 
            this.chbAutoSetDateTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chbAutoSetDateTime.Location = new System.Drawing.Point(1, 262);
            this.chbAutoSetDateTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chbAutoSetDateTime.Name = "chbAutoSetDateTime";
            this.chbAutoSetDateTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbAutoSetDateTime.Size = new System.Drawing.Size(357, 21);
            this.chbAutoSetDateTime.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chbAutoSetDateTime.TabIndex = 14;
            this.chbAutoSetDateTime.Text = "[تنظیم اتومات تاریخ و ساعت دستگاه هنگام دریافت ترددها]";
            this.chbAutoSetDateTime.CheckValueChanged += new System.EventHandler(this.chbAutoSetDateTime_CheckValueChanged);
            // 
            // lblPortDesc
            // 
            this.lblPortDesc.BackColor = System.Drawing.Color.Transparent;
            this.lblPortDesc.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblPortDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.lblPortDesc.ForeColor = System.Drawing.Color.Red;
            this.lblPortDesc.Location = new System.Drawing.Point(4, 134);
            this.lblPortDesc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblPortDesc.Name = "lblPortDesc";
            this.lblPortDesc.Size = new System.Drawing.Size(121, 23);
            this.lblPortDesc.TabIndex = 0;
            this.lblPortDesc.Text = "[پورت پیش فرض 5005]";
            this.lblPortDesc.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // chBxPassword
            // 
            this.chBxPassword.AutoSize = true;
            this.chBxPassword.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chBxPassword.Location = new System.Drawing.Point(257, 161);
            this.chBxPassword.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chBxPassword.Name = "chBxPassword";
            this.chBxPassword.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chBxPassword.Size = new System.Drawing.Size(101, 16);
            this.chBxPassword.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chBxPassword.TabIndex = 9;
            this.chBxPassword.Text = ": رمــــز دستگاه ";
            this.chBxPassword.CheckedChanged += new System.EventHandler(this.chBxPassword_CheckedChanged);
            // 
            // TxtPort
            // 
            this.TxtPort.Border.Class = "TextBoxBorder";
            this.TxtPort.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtPort.Location = new System.Drawing.Point(132, 134);
            this.TxtPort.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtPort.Name = "TxtPort";
            this.TxtPort.Size = new System.Drawing.Size(120, 21);
            this.TxtPort.TabIndex = 8;
            // 
            // ChbAutoRecieve
            // 
            this.ChbAutoRecieve.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbAutoRecieve.Location = new System.Drawing.Point(127, 200);
            this.ChbAutoRecieve.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ChbAutoRecieve.Name = "ChbAutoRecieve";
            this.ChbAutoRecieve.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbAutoRecieve.Size = new System.Drawing.Size(231, 21);
            this.ChbAutoRecieve.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbAutoRecieve.TabIndex = 11;
            this.ChbAutoRecieve.Text = "[دریافت خودکار ترددها از دستگاه هر]";
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(259, 134);
            this.labelX4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX4.Size = new System.Drawing.Size(105, 21);
            this.labelX4.TabIndex = 0;
            this.labelX4.Text = "پــورت دستگاه : ";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtIP
            // 
            this.TxtIP.Border.Class = "TextBoxBorder";
            this.TxtIP.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtIP.Location = new System.Drawing.Point(132, 110);
            this.TxtIP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtIP.Name = "TxtIP";
            this.TxtIP.Size = new System.Drawing.Size(120, 21);
            this.TxtIP.TabIndex = 7;
            this.TxtIP.Leave += new System.EventHandler(this.TxtIP_Leave);
            // 
            // LblCallBack
            // 
            this.LblCallBack.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCallBack.Location = new System.Drawing.Point(259, 61);
            this.LblCallBack.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LblCallBack.Name = "LblCallBack";
            this.LblCallBack.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblCallBack.Size = new System.Drawing.Size(105, 21);
            this.LblCallBack.TabIndex = 0;
            this.LblCallBack.Text = "آدرس سرور : ";
            this.LblCallBack.TextAlignment = System.Drawing.StringAlignment.Far;
            this.LblCallBack.Visible = false;
            // 
            // TxtPass
            // 
            this.TxtPass.Border.Class = "TextBoxBorder";
            this.TxtPass.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtPass.Location = new System.Drawing.Point(132, 158);
            this.TxtPass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtPass.Name = "TxtPass";
            this.TxtPass.Size = new System.Drawing.Size(120, 21);
            this.TxtPass.TabIndex = 10;
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(259, 110);
            this.labelX3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX3.Size = new System.Drawing.Size(105, 21);
            this.labelX3.TabIndex = 0;
            this.labelX3.Text = "آدرس دستگاه : ";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // RbtnLan
            // 
            this.RbtnLan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnLan.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbtnLan.Location = new System.Drawing.Point(461, 181);
            this.RbtnLan.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.RbtnLan.Name = "RbtnLan";
            this.RbtnLan.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtnLan.Size = new System.Drawing.Size(340, 17);
            this.RbtnLan.TabIndex = 6;
            this.RbtnLan.Text = "[ارتباط از طریق شبکه داخلی]";
            this.RbtnLan.UseVisualStyleBackColor = true;
            this.RbtnLan.CheckedChanged += new System.EventHandler(this.RbtnConnectionTypes_CheckedChanged);
            // 
            // TxtDesc
            // 
            this.TxtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDesc.Border.Class = "TextBoxBorder";
            this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtDesc.Location = new System.Drawing.Point(480, 64);
            this.TxtDesc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtDesc.Multiline = true;
            this.TxtDesc.Name = "TxtDesc";
            this.TxtDesc.Size = new System.Drawing.Size(254, 21);
            this.TxtDesc.TabIndex = 2;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(742, 9);
            this.labelX5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX5.Size = new System.Drawing.Size(98, 21);
            this.labelX5.TabIndex = 0;
            this.labelX5.Text = "[شماره] :";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // RbtnUsb
            // 
            this.RbtnUsb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RbtnUsb.Checked = true;
            this.RbtnUsb.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbtnUsb.Location = new System.Drawing.Point(461, 134);
            this.RbtnUsb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.RbtnUsb.Name = "RbtnUsb";
            this.RbtnUsb.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtnUsb.Size = new System.Drawing.Size(340, 17);
            this.RbtnUsb.TabIndex = 4;
            this.RbtnUsb.TabStop = true;
            this.RbtnUsb.Text = "[ارتباط از طریق USB]";
            this.RbtnUsb.UseVisualStyleBackColor = true;
            this.RbtnUsb.CheckedChanged += new System.EventHandler(this.RbtnConnectionTypes_CheckedChanged);
            // 
            // BtnRecieve
            // 
            this.BtnRecieve.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnRecieve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnRecieve.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnRecieve.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.BtnRecieve.Image = global::TimeAttendanceUI.Properties.Resources.GetTaradods;
            this.BtnRecieve.ImageFixedSize = new System.Drawing.Size(30, 30);
            this.BtnRecieve.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnRecieve.Location = new System.Drawing.Point(631, 569);
            this.BtnRecieve.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnRecieve.Name = "BtnRecieve";
            this.BtnRecieve.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnRecieve.Size = new System.Drawing.Size(174, 34);
            this.BtnRecieve.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnRecieve.TabIndex = 15;
            this.BtnRecieve.Text = "    [دریافت اطلاعات]";
            this.BtnRecieve.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnRecieve.Click += new System.EventHandler(this.BtnRecieve_Click);
            // 
            // BtnTestConnection
            // 
            this.BtnTestConnection.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnTestConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnTestConnection.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnTestConnection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.BtnTestConnection.Image = global::TimeAttendanceUI.Properties.Resources.deviceConnect;
            this.BtnTestConnection.ImageFixedSize = new System.Drawing.Size(35, 30);
            this.BtnTestConnection.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnTestConnection.Location = new System.Drawing.Point(461, 569);
            this.BtnTestConnection.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnTestConnection.Name = "BtnTestConnection";
            this.BtnTestConnection.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnTestConnection.Size = new System.Drawing.Size(162, 34);
            this.BtnTestConnection.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnTestConnection.TabIndex = 16;
            this.BtnTestConnection.Text = "    [تست ارتباط]";
            this.BtnTestConnection.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnTestConnection.Click += new System.EventHandler(this.BtnTestConnection_Click);
            // 
            // pnlColor
            // 
            this.pnlColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlColor.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlColor.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.pnlColor.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlColor.Location = new System.Drawing.Point(466, 528);
            this.pnlColor.Margin = new System.Windows.Forms.Padding(0);
            this.pnlColor.Name = "pnlColor";
            this.pnlColor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.pnlColor.Size = new System.Drawing.Size(353, 30);
            this.pnlColor.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlColor.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.pnlColor.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.pnlColor.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Tile;
            this.pnlColor.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlColor.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.pnlColor.Style.CornerDiameter = 5;
            this.pnlColor.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlColor.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlColor.Style.GradientAngle = 90;
            this.pnlColor.TabIndex = 26;
            this.pnlColor.Text = "انتخاب رنگ جهت تفکیک تردد های این دستگاه در فرم گزارش تردد";
            this.pnlColor.Click += new System.EventHandler(this.pnlColor_Click);
            // 
            // labelX9
            // 
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX9.BackColor = System.Drawing.Color.Transparent;
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.Location = new System.Drawing.Point(742, 61);
            this.labelX9.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX9.Name = "labelX9";
            this.labelX9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX9.Size = new System.Drawing.Size(98, 23);
            this.labelX9.TabIndex = 0;
            this.labelX9.Text = "[شرح] :";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImageFixedSize = new System.Drawing.Size(30, 30);
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.ImageTextSpacing = 2;
            this.BtnAccept.Location = new System.Drawing.Point(155, 569);
            this.BtnAccept.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(120, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 17;
            this.BtnAccept.TabStop = false;
            this.BtnAccept.Text = "    [تائید] (F5)   ";
            this.BtnAccept.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImageFixedSize = new System.Drawing.Size(32, 32);
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.ImageTextSpacing = 2;
            this.BtnCancel.Location = new System.Drawing.Point(12, 569);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(120, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 18;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "    [لغو] (Esc)";
            this.BtnCancel.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // TxtName
            // 
            this.TxtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtName.Border.Class = "TextBoxBorder";
            this.TxtName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtName.Location = new System.Drawing.Point(480, 37);
            this.TxtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtName.Name = "TxtName";
            this.TxtName.Size = new System.Drawing.Size(254, 21);
            this.TxtName.TabIndex = 1;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(742, 35);
            this.labelX1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX1.Size = new System.Drawing.Size(98, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "[نام دستگاه] :";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(852, 616);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDevice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[دستگاه]";
            this.Load += new System.EventHandler(this.FrmDevice_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMDevice_KeyDown);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PbColorTaradod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoading)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCodeDevice)).EndInit();
            this.PanelTcp.ResumeLayout(false);
            this.PanelTcp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoBoxCallBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumCount)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
