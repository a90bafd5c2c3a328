/*
 * Each Activate button opens an FRMActivation dialog for one fixed Package value and the form's
 * context guid. Every such handler moves focus to the exit button, calls Utilities.CheckVisibility
 * with the form, its own name and a path string, shows the dialog modally with this form as owner,
 * and then disposes it. The exit button, or Escape, cancels and closes the form. Closing calls
 * Dispose, which a flag makes run once. Exceptions in the handlers are logged and not rethrown.
 */
using JALLEDEX;

using PacketParser.Entities;
using JALLEDEX.Activation;
using PacketParser;

using Serilog;

using System;
using System.Windows.Forms;

namespace FormCustom.Froms.LkManage
{
	public partial class FRMPackages : Cache.CacheBaseForm
	{
		/// <summary>
		/// Set on the first Dispose call, so later calls return at once, such as the one from
		/// FormClosed followed by one from the caller.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// contextGuid goes to the base form; the handlers read it back as ContextGuid and pass it
		/// to each activation dialog.
		/// </summary>
		public FRMPackages(string contextGuid) : base(contextGuid)
		{
			
			InitializeComponent();

		}

		/// <summary>
		/// KeyPreview is on, so Escape pressed anywhere on the form clicks the exit button and
		/// closes the form.
		/// </summary>
		public void FRMPackages_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Escape)
				{
					BTNCancel.PerformClick();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void Button1_Click(object sender, EventArgs e)
		{
			try
			{
				// On a modal form, setting DialogResult already ends the dialog; Close also covers
				// a form shown without ShowDialog.
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNTolid_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				// The Package value picks what the dialog activates; the other five handlers
				// differ only in this value and the name passed to CheckVisibility.
				FRMActivation activationFrm = new FRMActivation(ContextGuid, PacketParser.Entities.Package.Tolid);
				Utilities.CheckVisibility(this, "BTNTolid_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\Forms\\LkManage\\FRMPackages.cs");
				// ShowDialog blocks until the dialog closes, and a form closed after ShowDialog is
				// not disposed by WinForms, hence the Dispose call that follows.
				activationFrm.ShowDialog(this);
				activationFrm.Dispose();
			}

			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNApplication_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation _frmActivation = new FRMActivation(ContextGuid, Package.Accounting);
				Utilities.CheckVisibility(this, "BTNApplication_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\Forms\\LkManage\\FRMPackages.cs");
				_frmActivation.ShowDialog(this);
				_frmActivation.Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNBarcode_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation _frmActivation = new FRMActivation(ContextGuid, Package.BarCode);
				Utilities.CheckVisibility(this, "BTNBarcode_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\Forms\\LkManage\\FRMPackages.cs");
				_frmActivation.ShowDialog(this);
				_frmActivation.Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNTarazo_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation _frmActivation = new FRMActivation(ContextGuid, Package.Scale);
				Utilities.CheckVisibility(this, "BTNTarazo_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\Forms\\LkManage\\FRMPackages.cs");
				_frmActivation.ShowDialog(this);
				_frmActivation.Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNCallerId_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation _frmActivation = new FRMActivation(ContextGuid, Package.CallerId);
				Utilities.CheckVisibility(this, "BTNCallerId_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\Forms\\LkManage\\FRMPackages.cs");
				_frmActivation.ShowDialog(this);
				_frmActivation.Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

		}

		public void BTNHoghogh_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation _frmActivation = new FRMActivation(ContextGuid, Package.HoghoghVaDastmozd);
				Utilities.CheckVisibility(this, "BTNHoghogh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\Forms\\LkManage\\FRMPackages.cs");
				_frmActivation.ShowDialog(this);
				_frmActivation.Dispose();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Declared with the same name as the base property, so it hides it rather than overriding
		/// it; it reads true once the flag is set, even if base.Dispose threw.
		/// </summary>
		public bool IsDisposed => base.IsDisposed || _isDisposed;

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
				{
					return;
				}
				// The flag is set before any disposing, so a nested call made during base.Dispose
				// returns early.
				_isDisposed = true;
				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void FRMPackages_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Frees the form as soon as it closes; the flag makes any later Dispose from the owner
			// do nothing.
			this.Dispose(true);
		}

	}
}
