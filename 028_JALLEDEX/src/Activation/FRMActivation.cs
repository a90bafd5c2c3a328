/*
 * Activates one licensed package and stores its activation state. On load it reads a software
 * serial for the chosen package and a lock serial, then shows the two joined together in LBLCode.
 * For every package except the three extension packages, it then offers online activation through
 * TryToActivate. If online activation is declined or fails, the user types a code, and BTNOK_Click
 * checks it against the code computed locally from the same serial pair, stores it and sets the
 * matching CheckActivation flag. softwareSerial and lkSerial are filled only by FRMActivation_Load
 * and read by the click handler, so Load must run before OK is pressed. Every step collects errors
 * in a ReturnedSaveFuncInfo, and a finally block shows them only while the form is not disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using SharedActivation.LKLogics;

namespace JALLEDEX.Activation;

public partial class FRMActivation : FormCustom.Froms.LkManage.LkUiFactory
{
	/// <summary>
	/// Software serial with every dash removed, set in FRMActivation_Load. It is combined with
	/// lkSerial for the displayed code and is passed to every ClsActivation code generator.
	/// </summary>
	private string softwareSerial;

	/// <summary>
	/// Lock serial as text, taken either from Demo.LKSerial or from JALLEDEX.LK.GetSerialNumber.
	/// BTNOK_Click converts it with long.Parse, so a non-numeric value throws there and ends up in
	/// that handler's catch block.
	/// </summary>
	private string lkSerial;

	/// <summary>
	/// Set by the Dispose override and folded into IsDisposed, so async continuations that resume
	/// after the form closes can tell it is gone.
	/// </summary>
	private bool _isDisposed;
	/// <summary>
	/// Package being activated, fixed by the constructor. It selects the branch taken in Load, in
	/// BTNOK_Click, in TryToActivate and in the TextChanged length check.
	/// </summary>
	private Package _Package;

	/// <summary>
	/// Public counter incremented once per BTNOK_Click, before any validation happens.
	/// </summary>
	public int Counter;
	/// <summary>
	/// Phase flag for Timer1_Tick, flipped on every tick to swap the two label colours.
	/// </summary>
	private bool Timer1_Tick_x = true;

	/// <summary>
	/// Builds the designer controls and records the package. If InitializeComponent throws, the
	/// error is logged and collected, and the finally block shows it.
	/// </summary>
	public FRMActivation(string contextGuid, Package package)
		: base(contextGuid)
	{
		var ret = new ReturnedSaveFuncInfo();
		try
		{
			InitializeComponent();
			this._Package = package;
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
			ret.AddReturnedValue(ex, "");
		}
		finally
		{
			if (ret.HasError)
			{
				// Application.Run starts a separate message loop for the error form, so the error
				// can be shown without relying on this form, which may be only partly built. The
				// constructor blocks until that error form closes.
				Application.Run(new FormCustom.FrmShowErrorMessage(ContextGuid, ret, "خطا در بارگذاری صفحه فعالسازی", MessageBoxButtons.OK));
			}
		}
	}

	/// <summary>
	/// Pressing Enter in the code box raises BTNOK's Click, so keyboard entry goes through the same
	/// validation as a mouse click.
	/// </summary>
	public void TXTActive_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			if (e.KeyCode == Keys.Return)
				BTNOK.PerformClick();
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
		}
	}

	/// <summary>
	/// The designer sets KeyPreview, so Escape reaches this handler whichever control has focus and
	/// closes the form with Cancel.
	/// </summary>
	public void FRMActivation_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			if (e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
		}
	}


	/// <summary>
	/// async void event handler: the awaited TryToActivate lets the form paint while online
	/// activation runs, but exceptions must be caught here because no caller can observe them.
	/// </summary>
	public async void FRMActivation_Load(object sender, EventArgs e)
	{
		ReturnedSaveFuncInfo ret = new();
		try
		{
			// Packages map to three serial sources. The accounting serial serves Accounting,
			// Tolid, BarCode, Special, CallerId and TamdideAccounting; the Hozor serial serves
			// HoghoghVaDastmozd and TamdideHozor; the Scale serial serves Scale and TamdideScale.
			// Each branch strips dashes, so "AB-CD-EF" becomes "ABCDEF", and sets the window
			// title.
			if (_Package == Package.Accounting)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Accounting();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "فعال سازی نرم افزارحسابداری ";
			}
			else if (_Package == Package.Tolid)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Accounting();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "فعال سازی سیستم تولید";
			}
			else if (_Package == Package.BarCode)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Accounting();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "تولید و چاپ بارکد";
			}
			else if (_Package == Package.Special)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Accounting();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "امکانات ویژه";
			}
			else if (_Package == Package.CallerId)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Accounting();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "کالر آی دی";
			}
			else if (_Package == Package.TamdideAccounting)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Accounting();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "تمدید نسخه آزمایشی نرم افزار حسابداری";
			}
			else if (_Package == Package.HoghoghVaDastmozd)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Hozor();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "فعال سازی سیستم حقوق و دستمزد";
			}
			else if (_Package == Package.TamdideHozor)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Hozor();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "تمدید نسخه آزمایشی سیستم حضورغیاب";
			}
			else if (_Package == Package.Scale)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Scale();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "ارتباط با ترازوی دیجیتال";
			}
			else if (_Package == Package.TamdideScale)
			{
				var r = SoftwareSerialManager.GetSoftwareSerial_Scale();
				ret.AddReturnedValue(r);
				softwareSerial = r.value.Replace("-", "");
				Text = "تمدید نسخه آزمایشی زیر بسته ارتباط با ترازوهای دیجیتال";
			}
			else
			{
				// Any other package closes the form with Cancel. ret still holds no error at this
				// point, so the finally block shows nothing.
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}

			// When IsDemo reports true, the lock serial comes from Demo.LKSerial. Otherwise the
			// lock is read; if it reports 0, IsDemo is called again with its result discarded, and
			// the serial is then read a second time.
			var r1 = Demo.IsDemo(this, _Package, false);
			ret.AddReturnedValue(r1);
			if (r1.value)
			{
				lkSerial = Demo.LKSerial;
			}
			else
			{
				if (JALLEDEX.LK.GetSerialNumber(_Package) == 0L)
				{
					Demo.IsDemo(this, _Package, false);
				}

				lkSerial = JALLEDEX.LK.GetSerialNumber(_Package).ToString();
			}

			// Builds the code shown to the user as lock serial followed by software serial; for
			// example "555" and "ABCD" give "555ABCD". When lkSerial equals the literal
			// "1234567890", that literal is used as the prefix. For Accounting an empty lkSerial
			// also gets that prefix instead of nothing. The & and | operators evaluate both sides.
			if (_Package == Package.Accounting & (lkSerial == "" | lkSerial == "1234567890"))
			{
				LBLCode.Text = "1234567890" + softwareSerial;
			}
			else if (lkSerial == "1234567890")
			{
				LBLCode.Text = "1234567890" + softwareSerial;
			}
			else
			{
				LBLCode.Text = lkSerial + softwareSerial;
			}

			// The three extension (Tamdid) packages skip online activation and depend only on a
			// typed code. The others pass the lock serial through ParseToLong with a default of 0;
			// a 0 makes TryToActivate return a "lock serial not detected" error without contacting
			// the server.
			if (!(_Package == Package.TamdideAccounting | _Package == Package.TamdideHozor | _Package == Package.TamdideScale))
			{
				ret.AddReturnedValue(await TryToActivate(PacketParser.Utilities.ParseToLong(lkSerial, 0L), softwareSerial, false));
				// On online success, Accounting, HoghoghVaDastmozd and Scale get the client list
				// in their registry object replaced by an empty list. The form then closes with
				// OK. On failure it stays open for manual entry, and the finally block shows the
				// collected errors.
				if (!ret.HasError)
				{
					switch (_Package)
					{
						case Package.Accounting or Package.HoghoghVaDastmozd or Package.Scale:
							var r = CLSRegistry.GetRegObject(_Package);
							ret.AddReturnedValue(r);
							var rr = r.value;
							rr.ListOfClient = new List<Guid>();

							CLSRegistry.SetRegObject(rr, _Package);
							break;
					}

					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
			ret.AddReturnedValue(ex, "");
		}
		finally
		{
			// Closing the form disposes it through FormClosed, so the error dialog is shown only
			// while the form is still alive.
			if (IsDisposed == false & ret.HasError)
			{
				await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در فعالسازی نرم افزار");
			}
		}
	}

	/// <summary>
	/// Validates a typed code for the current package. Each branch strips a suffix with RemoveDays
	/// (RemoveScaleNoAndDays for Scale) and compares the result with the code ReturnActiveCode
	/// produces from a ClsActivation generator fed the serial pair and DateAndTime.Now. On a match
	/// the branch stores the lock serial, software serial, code and activation date, then closes
	/// with OK. On a mismatch most branches close with Cancel; the Accounting branch keeps the form
	/// open so the user can retry.
	/// </summary>
	public async void BTNOK_Click(object sender, EventArgs e)
	{
		ReturnedSaveFuncInfo ret = new();
		try
		{
			// Local copies of the serials feed the code generators and the sub-package checks in
			// this handler.
			var SoftSerial = softwareSerial;

			var LKSerial = lkSerial;
			Counter += 1;

			// For Accounting, ApplicationType classifies the stripped code, and a result of 0
			// means the code is rejected. Any other value stores the activation data and resets
			// the client list. The registry object is saved, and then the sub-package dialog is
			// offered.
			if (_Package == Package.Accounting)
			{
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				var r2 = CLSActivation.ApplicationType(softwareSerial, lkSerial, r.value, this);
				ret.AddReturnedValue(r2);
				if ((int)r2.value != 0)
				{
					// Only the Accounting branch calls SetLKSerial with true; every other branch
					// passes false.
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), true));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(softwareSerial));
					ret.AddReturnedValue(CLSActivation.SetAccountingActivationCode(r.value, _Package));
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));

					MessageBox.Show(this, "نرم افزار حسابداری با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					var r3 = CLSRegistry.GetRegObject(_Package);
					ret.AddReturnedValue(r3);

					var rr = r3.value;
					rr.ListOfClient = new List<Guid>();

					CLSRegistry.SetRegObject(rr, _Package);

					var _ = CLSRegistry.SaveObject(_Package);
					ret.AddReturnedValue(_);

					// DialogResult is set to OK before the sub-package dialog opens, so the result
					// stays OK whatever happens in that dialog.
					DialogResult = DialogResult.OK;

					// The sub-package dialog has one field each for barcode, production and
					// special features. A field is checked only when it holds exactly 14
					// characters; any other length is ignored without a message. A match stores
					// the code and sets the CheckActivation flag to true, while a mismatch sets
					// the flag false and adds an error line. All resulting lines are gathered in
					// Mssg and shown in a single message.
					var FRMBTolid = new FRM_Activation_Barcod_Tolid_Special(ContextGuid);
					string Mssg = "";
					this.CheckVisibility();
					if (FRMBTolid.ShowDialog(this) == DialogResult.OK)
					{
						if (FRMBTolid.TxT_Barcode.Text.Length == 14)
						{
							if (ActivationCodeClass.ReturnActiveCode(FRMBTolid.TxT_Barcode.Text) == ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)))
							{
								var _2 = CLSActivation.SetBarCodeActivationCode(ActivationCodeClass.ReturnActiveCode(FRMBTolid.TxT_Barcode.Text));
								ret.AddReturnedValue(_2);
								CheckActivation._barcodeResult = true;

								Mssg += @"کد فعال سازی زیر بسته ی بارکد با موفقیت فعال سازی شد" + "\r\n";
							}
							else if (FRMBTolid.TxT_Barcode.Text != "")
							{
								CheckActivation._barcodeResult = false;
								Mssg += "\r\nکد فعال سازی زیر بسته ی بارکد صحیح نمی باشد\r\n";
							}
						}

						if (FRMBTolid.Txt_Tolid.Text.Length == 14)
						{
							if (ActivationCodeClass.ReturnActiveCode(FRMBTolid.Txt_Tolid.Text) == ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)))
							{
								var _2 = CLSActivation.SetTolidActivationCode(ActivationCodeClass.ReturnActiveCode(FRMBTolid.Txt_Tolid.Text));
								ret.AddReturnedValue(_2);
								CheckActivation._tolidResult = true;
								Mssg += @"کد فعال سازی زیر بسته ی تولید با موفقیت فعال سازی شد" + "\r\n";
							}
							else if (FRMBTolid.Txt_Tolid.Text != "")
							{
								CheckActivation._tolidResult = false;
								Mssg += "\r\nکد فعال سازی زیر بسته ی تولید صحیح نمی باشد\r\n";
							}
						}

						if (FRMBTolid.TXT_Special.Text.Length == 14)
						{
							if (ActivationCodeClass.ReturnActiveCode(FRMBTolid.TXT_Special.Text) == ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)))
							{
								var _2 = CLSActivation.SetSpecialActivationCode(ActivationCodeClass.ReturnActiveCode(FRMBTolid.TXT_Special.Text));
								ret.AddReturnedValue(_2);
								CheckActivation.SpecialResult = true;

								Mssg += @"کد فعال سازی زیر بسته ی امکانات ویژه با موفقیت فعال سازی شد" + "\r\n";
							}
							else if (FRMBTolid.TXT_Special.Text != "")
							{
								CheckActivation.SpecialResult = false;
								Mssg += "\r\nکد فعال سازی زیر بسته ی امکانات ویژه صحیح نمی باشد\r\n";
							}
						}
					}

					// Mssg stays empty when the dialog is cancelled or every field is left at
					// another length, so no second message appears.
					if (!string.IsNullOrEmpty(Mssg))
					{
						MessageBox.Show(this, Mssg, "پیغام سیستم", MessageBoxButtons.OK);
					}

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد . ", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				}
			}
			else if (_Package == Package.Tolid)
			{
				// Production sub-package: the stripped input must equal the production code
				// computed from the two serials. Either outcome records the result in
				// CheckActivation._tolidResult before the form closes.
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), false));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(softwareSerial));
					ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(r.value));
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					CheckActivation._tolidResult = true;
					MessageBox.Show(this, "زیر بسته نرم افزاری تولید با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					CheckActivation._tolidResult = false;
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.Special)
			{
				// Special-features sub-package follows the same pattern as production and records
				// its outcome in CheckActivation.SpecialResult.
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), false));
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), false));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(softwareSerial));
					ret.AddReturnedValue(CLSActivation.SetSpecialActivationCode(r.value));
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					CheckActivation.SpecialResult = true;
					MessageBox.Show(this, "زیر بسته نرم افزاری امکانات ویژه با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					CheckActivation.SpecialResult = false;
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.HoghoghVaDastmozd)
			{
				// Payroll accepts a code matching any of the five level codes computed from the
				// serials, and the first match is enough. The stored code is the stripped input
				// itself, not the level that matched.
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				string Level1Value = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level1(SoftSerial, LKSerial, default(HozoorPackage), 0, 0, DateAndTime.Now));
				string Level2Value = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level2(SoftSerial, LKSerial, default(HozoorPackage), 0, 0, DateAndTime.Now));
				string Level3Value = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level3(SoftSerial, LKSerial, default(HozoorPackage), 0, 0, DateAndTime.Now));
				string Level4Value = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level4(SoftSerial, LKSerial, default(HozoorPackage), 0, 0, DateAndTime.Now));
				string Level5Value = ActivationCodeClass.ReturnActiveCode(ClsActivation.Level5(SoftSerial, LKSerial, default(HozoorPackage), 0, 0, DateAndTime.Now));

				if (Level1Value == r.value | Level2Value == r.value | Level3Value == r.value | Level4Value == r.value | Level5Value == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), false));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Hozor(softwareSerial));
					ret.AddReturnedValue(CLSActivation.SetHoghoghActivationCode(r.value, _Package));
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					MessageBox.Show(this, "بسته نرم افزاری حقوق و دستمزد با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					var r3 = CLSRegistry.GetRegObject(_Package);
					ret.AddReturnedValue(r3);
					var rr = r3.value;
					rr.ListOfClient = new List<Guid>();

					CLSRegistry.SetRegObject(rr, _Package);
					ret.AddReturnedValue(CLSRegistry.SaveObject(_Package));
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.BarCode)
			{
				// Barcode sub-package: the code is checked against ClsActivation.BarCode and the
				// outcome is recorded in CheckActivation._barcodeResult.
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(LKSerial), false));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(SoftSerial));
					ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(r.value));
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					CheckActivation._barcodeResult = true;
					MessageBox.Show(this, "زیر بسته نرم افزاری بارکد با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					CheckActivation._barcodeResult = false;
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.TamdideAccounting)
			{
				// Extension codes come from ClsActivation.Tamdid. A match stores only the
				// activation date and sets the remaining demo days to 10, without saving any
				// serial, and the message asks for a restart.
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.Tamdid(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					ret.AddReturnedValue(Demo.SetRemDays(10, _Package));
					MessageBox.Show(this, "نسخه آزمایشی نرم افزار حسابداری " + TextBrandResourceManagement.CompanyName + " با موفقیت تمدید گردید،لطفاٌ نرم افزار را مجدد راه اندازی کنید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد تمدید وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.TamdideHozor)
			{
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.Tamdid(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					ret.AddReturnedValue(Demo.SetRemDays(10, _Package));
					MessageBox.Show(this, "نسخه آزمایشی نرم افزار نرم افزار حضور، غیاب و حقوق، دستمزد(سطح3) " + TextBrandResourceManagement.CompanyName + " با موفقیت تمدید گردید،لطفاٌ نرم افزار را مجدد راه اندازی کنید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد تمدید وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.TamdideScale)
			{
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.Tamdid(SoftSerial, LKSerial, default(AccountingPackage), 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					ret.AddReturnedValue(Demo.SetRemDays(10, _Package));
					MessageBox.Show(this, "نسخه آزمایشی نرم افزار ترازو " + TextBrandResourceManagement.CompanyName + " با موفقیت تمدید گردید، لطفاٌ نرم افزار را مجدد راه اندازی کنید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد تمدید وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.Scale)
			{
				// Scale codes take a separate path: the expected value comes from
				// ReturnScaleActiveCode, and the input is reduced by RemoveScaleNoAndDays before
				// the comparison. TextChanged treats 16 characters as the complete length for
				// Scale.
				string Code = TXTActive.Text;
				string Value = ActivationCodeClass.ReturnScaleActiveCode(ClsActivation.Scale(SoftSerial, LKSerial, 0, 0, 0, DateAndTime.Now));
				var r = CLSActivation.RemoveScaleNoAndDays(Code);
				ret.AddReturnedValue(r);
				Code = r.value;
				if (Value == Code)
				{
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), false));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Scale(SoftSerial));
					// The result of SetScaleActivationCode is not added to ret, so a failure here
					// does not stop the success path.
					CLSActivation.SetScaleActivationCode(Code);
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					MessageBox.Show(this, "بسته نرم افزاری ارتباط با ترازوی دیجیتال با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					var r3 = CLSRegistry.GetRegObject(_Package);
					ret.AddReturnedValue(r3);
					var rr = r3.value;
					rr.ListOfClient = new List<Guid>();

					CLSRegistry.SetRegObject(rr, _Package);
					ret.AddReturnedValue(CLSRegistry.SaveObject(_Package));
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else if (_Package == Package.CallerId)
			{
				// CallerId is checked against ClsActivation.CallerID, and its code is stored
				// through SetCallerIDActivationCode.
				var r = CLSActivation.RemoveDays(TXTActive.Text, _Package);
				ret.AddReturnedValue(r);
				if (ActivationCodeClass.ReturnActiveCode(ClsActivation.CallerID(SoftSerial, LKSerial, 0, 0, DateAndTime.Now)) == r.value)
				{
					ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, long.Parse(lkSerial), false));
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(SoftSerial));
					ret.AddReturnedValue(CLSActivation.SetCallerIDActivationCode(r.value, _Package));
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					MessageBox.Show(this, "بسته نرم افزاری کالر آی دی با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.OK;

					Close();
				}
				else
				{
					MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			else
			{
				MessageBox.Show(this, "کد فعال سازی وارد شده معتبر نمیباشد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				CheckActivation.RunProcess(lkSerial + softwareSerial);

				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
			ret.AddReturnedValue(ex, "");
		}
		finally
		{
			if (ret.HasError)
			{
				if (!IsDisposed)
				{
					await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در فعالسازی", "BTNOK_Click");
				}
				else
				{
					Application.Run(new FormCustom.FrmShowErrorMessage(ContextGuid, ret, "خطا در فعالسازی", MessageBoxButtons.OK));
				}
			}
		}
	}

	/// <summary>
	/// Timer1 fires every 1000 ms and is enabled in the designer. Each tick swaps LBLCode between
	/// two reds and LBLSamane between two blues, so one full blink cycle takes two seconds.
	/// </summary>
	public void Timer1_Tick(object sender, EventArgs e)
	{
		try
		{
			if (Timer1_Tick_x)
			{
				Timer1_Tick_x = false;
				LBLCode.ForeColor = Color.Red;
				LBLSamane.ForeColor = Color.DarkBlue;
			}
			else
			{
				Timer1_Tick_x = true;
				LBLCode.ForeColor = Color.DarkRed;
				LBLSamane.ForeColor = Color.Blue;
			}
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
		}
	}

	/// <summary>
	/// Online activation. The line variable records progress so the general catch block can log how
	/// far the method got. The steps run in order: reject a zero lock serial, ask the user to
	/// confirm, check the lock's expiry, store the lock serial, then fetch, strip, store and verify
	/// the code for the package. A failed expiry check is only added to ret and does not stop the
	/// later steps. Packages not named in the switch follow the accounting path after it.
	/// </summary>
	private async Task<ReturnedSaveFuncInfo> TryToActivate(long lk, string soft, bool ignoreHttpExceptions)
	{
		var ret = new ReturnedSaveFuncInfo();
		int line = 1;
		try
		{
			System.Console.WriteLine($@"{DateTime.Now})try to activate started...");
			var model = new LkActivationCodeModel
			{
				LkSerial = lk,
				SerialSoft = soft,
				UserName = "<api-user>",
				Password = "<api-password>"
			};
			line = 2;

			line = 3;
			if (lk == 0L)
			{
				// A zero lock serial returns an error before any prompt or network call.
				return ret.AddError("سریال قفل تشخیص داده نشد.");
			}

			line = 4;
			this.CheckVisibility();
			if (MessageBox.Show(this, "مایل به فعال سازی اتوماتیک نرم افزار" + GetPackageName(_Package) + "از طریق اینترنت هستید؟", "پیغام سیستم", MessageBoxButtons.YesNo,
				    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
			{
				return ret.AddError("کاربر به درخواست فعالسازی اینترنتی پاسخ خیر داده است. به همین دلیل فعالسازی انجام نشد.");
			}

			line = 5;
			// Errors from CheckExpireLock are merged into ret, and the activation attempt
			// continues.
			ret.AddReturnedValue(await CheckExpireLock(lk, ignoreHttpExceptions));
			line = 6;
			ret.AddReturnedValue(CLSActivation.SetLKSerial(_Package, lk, true));
			line = 7;
			string code = "";
			switch (_Package)
			{
				case Package.HoghoghVaDastmozd:
				{
					line = 8;
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Hozor(soft));
					line = 9;
					// The form can be closed while the server call is awaited, so the payroll path
					// checks IsDisposed before showing any UI.
					code = (await PacketParser.Entities.Department.LkClient.ActivationCode_Hozor(model)).value;
					if (IsDisposed)
						return ret.AddError("frmActivation has been disposed!");
					line = 9;
					var r = CLSActivation.RemoveDays(code, _Package);
					ret.AddReturnedValue(r);
					code = r.value;
					line = 11;
					ret.AddReturnedValue(CLSActivation.SetHoghoghActivationCode(code, _Package));
					line = 12;
					// ApplicationHozorType maps the stored code to a payroll level. Each known
					// level records the activation date and shows its own success message, while
					// an unknown level returns an error carrying the server code.
					var hozorLevel = CLSActivation.ApplicationHozorType(soft, lk.ToString(), code, this, true);
					ret.AddReturnedValue(hozorLevel);
					switch (hozorLevel.value)
					{
						case Level_Hozor.Level1:
							line = 13;
							ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
							MessageBox.Show(this, "نرم افزار حضور، غیاب و حقوق، دستمزد(سطح1) با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret;
						case Level_Hozor.Level2:
							line = 14;
							ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
							MessageBox.Show(this, "نرم افزار حضور، غیاب و حقوق، دستمزد(سطح2) با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret;
						case Level_Hozor.Level3:
							line = 15;
							ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
							MessageBox.Show(this, "نرم افزار حضور، غیاب و حقوق، دستمزد(سطح3) با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret;
						case Level_Hozor.Level4:
							line = 16;
							ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
							MessageBox.Show(this, "نرم افزار حضور، غیاب و حقوق، دستمزد(سطح4) با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret;
						case Level_Hozor.Level5:
							line = 17;
							ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
							MessageBox.Show(this, "نرم افزار حضور، غیاب و حقوق، دستمزد(سطح5) با موفقیت فعال گردید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret;
						default:
						{
							line = 18;
							MessageBox.Show(this, "خطا در فعالسازی اینترنتی نرم افزار حقوق و دستمزد\r\n" + ret.GetErrorMessage(), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret.AddError("خطا در فعالسازی اینترنتی نرم افزار حضورغیاب\r\n" + code);
						}
					}
				}
				case Package.Scale:
				{
					line = 19;
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Scale(soft));
					line = 20;
					// The Scale path compares the code, after RemoveNoNumbers, with the locally
					// computed scale code. The code is stored before that comparison, so it stays
					// stored even when the comparison fails.
					code = await PacketParser.Entities.Department.LkClient.ActivationCode_Scale(model);
					line = 21;
					var r = CLSActivation.RemoveScaleNoAndDays(code);
					ret.AddReturnedValue(r);
					code = r.value;
					line = 22;
					CLSActivation.SetScaleActivationCode(code);
					line = 23;
					string value = ActivationCodeClass.ReturnScaleActiveCode(ClsActivation.Scale(soft, lk.ToString(), 0, 0, 0, DateAndTime.Now));
					if (code.RemoveNoNumbers("") == value)
					{
						line = 24;
						ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
						// Passing null as the owner lets the message appear even when the form was
						// disposed during the awaited call.
						MessageBox.Show(IsDisposed ? null : this, "نرم افزار ترازو  با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return ret;
					}
					line = 25;
					MessageBox.Show(this, "خطا در فعالسازی اینترنتی نرم افزار ترازو\r\n" + ret.GetErrorMessage(), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return ret.AddError("خطا در فعالسازی اینترنتی نرم افزار ارتباط با ترازو های دیجیتال ترازو\r\n" + code);
				}
				case Package.BarCode:
				{
					line = 26;
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(soft));
					line = 27;
					code = await PacketParser.Entities.Department.LkClient.ActivationCode_BarCode(model);
					line = 28;
					var r = CLSActivation.RemoveDays(code, _Package);
					ret.AddReturnedValue(r);
					code = r.value;
					line = 29;
					ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(code));
					line = 30;
					// Barcode, special and production paths all follow the same pattern: store the
					// fetched code, compare its RemoveNoNumbers form with the local code, then set
					// the CheckActivation flag true or false.
					if (code.RemoveNoNumbers("") == ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(soft, lk.ToString(), default(AccountingPackage), 0, 0, DateAndTime.Now)))
					{
						line = 31;
						ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
						line = 32;
						CheckActivation._barcodeResult = true;
						line = 33;
						MessageBox.Show(this, "زیر بسته ی بارکد با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return ret;
					}
					line = 34;
					CheckActivation._barcodeResult = false;
					MessageBox.Show(this, Convert.ToString("خطا در فعالسازی اینترنتی زیر بسته ی بارکد\r\n" + ret.GetErrorMessage()), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return ret.AddError("خطا در فعالسازی اینترنتی زیر بسته تولید و چاپ بارکد\r\n" + code);
				}
				case Package.Special:
				{
					line = 35;
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(soft));
					line = 36;
					code = await PacketParser.Entities.Department.LkClient.ActivationCode_SpecialAccountingPackage(model);
					line = 37;
					var r = CLSActivation.RemoveDays(code, _Package);
					ret.AddReturnedValue(r);
					code = r.value;
					line = 38;
					ret.AddReturnedValue(CLSActivation.SetSpecialActivationCode(code));
					line = 39;
					if (code.RemoveNoNumbers("") == ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(soft, lk.ToString(), default(AccountingPackage), 0, 0, DateAndTime.Now)))
					{
						line = 40;
						ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
						line = 41;
						CheckActivation.SpecialResult = true;
						line = 42;
						MessageBox.Show(this, "زیر بسته ی امکانات ویژه با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return ret;
					}
					line = 43;
					CheckActivation.SpecialResult = false;
					MessageBox.Show(this, "خطا در فعالسازی اینترنتی زیر بسته ی امکانات ویژه\r\n" + ret.GetErrorMessage(), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return ret.AddError("خطا در فعالسازی اینترنتی زیر بسته امکانات ویژه\r\n" + code);
				}
				case Package.Tolid:
				{
					line = 44;
					ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(soft));
					line = 45;
					code = await PacketParser.Entities.Department.LkClient.ActivationCode_Tolid(model);
					line = 46;
					var r = CLSActivation.RemoveDays(code, _Package);
					ret.AddReturnedValue(r);
					code = r.value;
					line = 47;
					ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(code));
					line = 48;
					if (code.RemoveNoNumbers("") == ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(soft, lk.ToString(), default(AccountingPackage), 0, 0, DateAndTime.Now)))
					{
						line = 49;
						ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
						line = 50;
						CheckActivation._tolidResult = true;
						line = 51;
						// If the form was closed while the code was being fetched, the production
						// path returns a cancelled-token error instead of showing the success
						// message.
						if (IsDisposed)
							return ret.AddErrorTokenIsCancelled("", "");
						MessageBox.Show(this, "زیر بسته ی تولید با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return ret;
					}
					line = 52;
					CheckActivation._tolidResult = false;
					MessageBox.Show(this, "خطا در فعالسازی اینترنتی زیر بسته ی تولید\r\n" + ret.GetErrorMessage(), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return ret.AddError("خطا در فعالسازی اینترنتی نرم زیر بسته تولید و بهای تمام شده\r\n" + code);
				}
			}

			line = 53;
			ret.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(soft));
			line = 54;
			code = await PacketParser.Entities.Department.LkClient.ActivationCode(model);
			// When RemoveNoNumbers changes the server response, the response text itself is added
			// as an error, but processing still continues.
			if (code.RemoveNoNumbers("").ToString() != code)
			{
				ret.AddError(code);
			}

			line = 55;
			var r2 = CLSActivation.RemoveDays(code, _Package);
			ret.AddReturnedValue(r2);
			code = r2.value;
			line = 56;
			ret.AddReturnedValue(CLSActivation.SetAccountingActivationCode(code, _Package));
			line = 57;
			// The production, barcode and special codes are all fetched and stored on the
			// accounting path. Each is later checked to decide which sub-packages the success
			// message names.
			var tolid = CLSActivation.RemoveDays(await PacketParser.Entities.Department.LkClient.ActivationCode_Tolid(model), _Package);
			ret.AddReturnedValue(tolid);
			ret.AddReturnedValue(CLSActivation.SetTolidActivationCode(tolid.value));
			line = 58;
			var barcode = CLSActivation.RemoveDays(await PacketParser.Entities.Department.LkClient.ActivationCode_BarCode(model), _Package);
			ret.AddReturnedValue(barcode);
			ret.AddReturnedValue(CLSActivation.SetBarCodeActivationCode(barcode.value));
			line = 59;
			var special = CLSActivation.RemoveDays(await PacketParser.Entities.Department.LkClient.ActivationCode_SpecialAccountingPackage(model), _Package);
			ret.AddReturnedValue(special);
			ret.AddReturnedValue(CLSActivation.SetSpecialActivationCode(special.value));
			line = 60;
			string barcodeText = "";
			string Special = "";
			string TolidText = "";
			line = 61;
			// Each stored sub-package code is read back and compared with the expected code built
			// from digit-only serials. Every match appends a fragment to the message in barcode,
			// production, special order, so barcode and production matches give both fragments one
			// after the other.
			var r1 = CLSActivation.GetBarCodeActivationCode();
			ret.AddReturnedValue(r1);
			if (r1.value == ActivationCodeClass.ReturnActiveCode(ClsActivation.BarCode(soft.RemoveNoNumbers(""), lk.ToString().RemoveNoNumbers(""), default(AccountingPackage), 0, 0, DateAndTime.Now)))
			{
				barcodeText = "، بارکد ";
			}

			line = 62;
			var r2a = CLSActivation.GetSpecialActivationCode();
			ret.AddReturnedValue(r2a);
			if (r2a.value == ActivationCodeClass.ReturnActiveCode(ClsActivation.Special(soft.RemoveNoNumbers(""), lk.ToString().RemoveNoNumbers(""), default(AccountingPackage), 0, 0, DateAndTime.Now)))
			{
				Special = "، امکانات ویژه ";
			}

			line = 63;
			var r3 = CLSActivation.GetTolidActivationCode();
			ret.AddReturnedValue(r3);
			if (r3.value == ActivationCodeClass.ReturnActiveCode(ClsActivation.Tolid(soft.RemoveNoNumbers(""), lk.ToString().RemoveNoNumbers(""), default(AccountingPackage), 0, 0, DateAndTime.Now)))
			{
				TolidText = "، تولید ";
			}

			line = 64;
			var result = CLSActivation.GetAccountingActivationCode();
			ret.AddReturnedValue(result);
			var code1 = result.value;
			var result2 = CLSActivation.ApplicationType(soft, lk.ToString(), code1, this);
			ret.AddReturnedValue(result2);
			// ApplicationType is called again for each tier and compared with 1000, 2000, 3000 and
			// 10000 in turn. The first match records the activation date and picks the success
			// message for that tier. If none of the four match, control reaches the end of the
			// block and, while the form is alive, an error is added.
			if ((long)result2.value != 1000L)
			{
				result2 = CLSActivation.ApplicationType(soft, lk.ToString(), code1, this);
				ret.AddReturnedValue(result2);
				if ((long)result2.value != 2000L)
				{
					result2 = CLSActivation.ApplicationType(soft, lk.ToString(), code1, this);
					ret.AddReturnedValue(result2);
					if ((long)result2.value != 3000L)
					{
						result2 = CLSActivation.ApplicationType(soft, lk.ToString(), code1, this);
						ret.AddReturnedValue(result2);
						if ((long)result2.value != 10000L)
						{
						}
						else
						{
							line = 68;
							ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
							if (!IsDisposed)
								MessageBox.Show(this, "نرم افزار حسابداری نسخه جامع " + barcodeText + TolidText + Special + "با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK,
									MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return ret;
						}
					}
					else
					{
						line = 670;
						ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
						line = 671;
						if (IsDisposed)
							return ret;
						MessageBox.Show(this, "نرم افزار حسابداری نسخه پیشرفته " + barcodeText + TolidText + Special + "با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information,
							MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						line = 672;
						return ret;
					}
				}
				else
				{
					line = 66;
					ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
					MessageBox.Show(this, "نرم افزار حسابداری نسخه متوسط " + barcodeText + TolidText + Special + "با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return ret;
				}
			}
			else
			{
				line = 65;
				ret.AddReturnedValue(CLSActivation.SetActiveDate(DateAndTime.Now, _Package));
				MessageBox.Show(this, "نرم افزار حسابداری نسخه ساده " + barcodeText + TolidText + Special + "با موفقیت فعالسازی شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information,
					MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				return ret;
			}

			line = 69;
			if (!IsDisposed)
			{
				ret.AddError("خطا در فعالسازی اینترنتی نرم افزار حسابداری \r\n " + ret.GetErrorMessage());
			}
		}
		catch (System.Net.WebException ex)
		{
			ret.AddReturnedValue(ex, "");
		}
		catch (System.Net.HttpListenerException ex)
		{
			ret.AddReturnedValue(ex, "");
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + line + $@"//IsDisposed:{IsDisposed}//lk:{lk}//soft:{soft}");
			if (IsDisposed == false)
			{
				MessageBox.Show(this, ex.Message + "\r\n" + ret.GetErrorMessage(), "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
			}

			ret.AddReturnedValue(ex, "");
		}
		finally
		{
			System.Console.WriteLine($"{DateTime.Now})try to activate finished.\r\n" + $"Result:{!ret.HasError}");
		}

		return ret;
	}

	/// <summary>
	/// Returns the padded display name placed inside the online-activation prompt. Packages without
	/// a case return an empty string.
	/// </summary>
	internal string GetPackageName(Package packageName)
	{
		try
		{
			switch (packageName)
			{
				case Package.Accounting:
					return "حسابداری  ";

				case Package.BarCode:
					return " بارکد ";

				case Package.Scale:
					return " ترازو ";

				case Package.CallerId:
					return "کالر آی دی   ";

				case Package.HoghoghVaDastmozd:
					return "  حقوق و دستمزد ";

				case Package.TamdideAccounting:
					return "  حسابداری ";

				case Package.Tolid:
					return " تولید ";

				case Package.TamdideScale:
					return " ترازو ";

				case Package.TamdideHozor:
					return "حضور و غیاب   ";

				case Package.Special:
					return " امکانات ویژه ";
			}
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
		}

		return "";
	}


	/// <summary>
	/// Copies the displayed request code to the clipboard so the user does not have to retype it.
	/// </summary>
	public void LBLCode_Click(object sender, EventArgs e)
	{
		Clipboard.SetText(LBLCode.Text);
	}

	/// <summary>
	/// Stops the blink timer and disposes the form right away. After this, IsDisposed is true,
	/// which lets pending async handlers skip any UI work.
	/// </summary>
	public void FRMActivation_FormClosed(object sender, FormClosedEventArgs e)
	{
		Timer1.Enabled = false;
		Dispose(true);
	}



	/// <summary>
	/// Fetches the lock record and refuses an expired or failed lock, stopping ServerTCP in either
	/// case. A fetch error is returned as-is, without an expiry check.
	/// </summary>
	private async Task<ReturnedSaveFuncInfo> CheckExpireLock(long lkSerial, bool ignoreHttpExceptions)
	{
		var ret = new ReturnedSaveFuncInfo();
		try
		{
			System.Console.WriteLine($@"{DateTime.Now})CheckExpireLock...");
			var lkInfo = new LKInfo();
			var r1 = await PacketParser.Entities.Department.LkClient.GetLkAsync(lkSerial, ignoreHttpExceptions);
			if (r1.HasError)
			{
				ret.AddReturnedValue(r1);
			}

			if (ret.HasError == false)
			{
				lkInfo = r1.value;
				// A missing lock record is treated as having expired 365 days ago, so it always
				// fails the check below.
				if (lkInfo is null)
				{
					lkInfo = new LKInfo();
					lkInfo.ExpireDate = DateTime.Now.AddDays(-365d);
				}

				var expiredate = Convert.ToDateTime(lkInfo?.ExpireDate);
				// DateDiff counts whole days from the expiry date to now, so any positive value is
				// an error. An expiry yesterday gives 1 and fails, while an expiry later today
				// gives 0 and passes.
				if (DateAndTime.DateDiff(DateInterval.Day, expiredate, DateTime.Now) > 0L)
				{
					ret.AddError("اعتبار قفل سخت افزاری شما در تاریخ "
											  + PacketParser.Calendar.MiladiToCalture(lkInfo.ExpireDate) +
											  "\r\nبه پایان رسیده است.\r\nلطفا نسبت به تمدید قفل اقدام فرمائید");


					ServerTCP.StopServer();
				}
				else
					if (lkInfo.IsFailed)
				{
					ret.AddError("قفل سخت افزاری شما مجاز به استفاده از نرم افزار نمی باشد" + "\r\n" + @"لطفا با پشتیبانی تماس حاصل فرمائید" + "\r\n");


					ServerTCP.StopServer();
				}
			}

			return ret;
		}
		catch (System.Net.WebException ex)
		{
			ret.AddReturnedValue(ex, "");
			return ret;
		}
		catch (Exception ex)
		{
			WebErrorLog.ErrorLogInstance.StartLog(ex, "");
			ret.AddReturnedValue(ex, "");
			return ret;
		}
		finally
		{
			System.Console.WriteLine($"{DateTime.Now})CheckExpireLock finished.\r\nResult:{!ret.HasError}");
		}
	}

	/// <summary>
	/// Shows a visual length hint only, and never blocks OK: 16 characters counts as complete for
	/// Scale and 14 for other packages. The icon appears on the first edit and stays visible.
	/// </summary>
	public void TXTActive_TextChanged(object sender, EventArgs e)
	{
		try
		{
			Pbox_ActivationCode.Visible = true;
			if (_Package == Package.Scale)
			{
				if (TXTActive.Text.Length != 16)
				{
					Pbox_ActivationCode.Image = Resources.Resources._stop;
				}
				else
				{
					Pbox_ActivationCode.Image = Resources.Resources.accept1;
				}
			}
			else if (TXTActive.Text.Length != 14)
			{
				Pbox_ActivationCode.Image = Resources.Resources._stop;
			}
			else
			{
				Pbox_ActivationCode.Image = Resources.Resources.accept1;
			}
		}
		catch (Exception ex)
		{
			WebErrorLog.Instance.StartLog(ex, "");
		}
	}

	/// <summary>
	/// Hides the base property so it also reports true once this class's Dispose has begun, even
	/// before the base dispose has completed.
	/// </summary>
	public new bool IsDisposed => base.IsDisposed || _isDisposed;

	/// <summary>
	/// Dispose can be reached both from FormClosed and from WinForms itself. The flag makes every
	/// call after the first return immediately, and exceptions are logged and swallowed.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (_isDisposed) return;
			_isDisposed = true;
			components?.Dispose();
			base.Dispose(disposing);
		}
		catch (Exception e)
		{
			WebErrorLog.ErrorLogInstance.StartLog(e, "");
		}
	}
}
