/*
 * A text box that shows the code of an order's first visitor tafsil and, while focused, floats a
 * UCBazaryab panel just below its right edge on the parent form. The panel's four select events
 * and its delete event are relayed through this control's own events. Typing a code looks up a
 * customer tafsil and sets it as visitor 1 on the panel. On leave, after a short pause, the panel
 * is hidden unless focus stayed in the box or panel, and the text is rewritten from the panel's
 * order item.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.factor.UC
{
	public class UCSelectBazaryab : TextBox, IHasContext
	{
		#region Field
		/// <summary>
		/// Belongs to the latest SetOrderAsync call; a newer call cancels it, which ends the older
		/// call's wait loop.
		/// </summary>
		private CancellationTokenSource _setOrderToken;
		private UCBazaryab _ucBazaryab;
		private bool _isDisposed;
        private string _contextGuid;
        #endregion

        #region Event
        public event Func<Guid, Task> SelectVisitor1;
        public event Func<Guid, Task> SelectVisitor2;
        public event Func<Guid, Task> SelectVisitor3;
        public event Func<Guid, Task> SelectVisitor4;
        public event Func<int, Task> DeleteVisitor;
        #endregion

        /// <summary>
        /// Loads the order into the panel, looks up the tafsil for B1TafsilGuid (Guid.Empty when
        /// value is null), then polls every 100 ms until the window handle exists and writes the
        /// code or an empty string once. If the 60 s timeout or a newer call cancels first, Text is
        /// left unchanged.
        /// </summary>
        public async Task SetOrderAsync(OrderBusiness value, IMenuAccess menu)
		{
            try
            {
				_setOrderToken?.Cancel();
				_setOrderToken = new CancellationTokenSource(60000);
				var token = _setOrderToken.Token;
				await _ucBazaryab.SetOrderAsync(value, menu);
				var tafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, value?.B1TafsilGuid ?? Guid.Empty);
				// Each pass either skips because there is no handle yet or writes Text and breaks,
				// so Text is written at most once per call.
				while (!token.IsCancellationRequested)
				{
					await Task.Delay(100);

					if (!IsHandleCreated)
					{
						continue;
					}
                    if (tafsilBusiness == null)
                    {
                        Text = "";
                        break;
                    }
                    Text = tafsilBusiness.Code.ToString();
                    break;

				}
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
		}

		/// <summary>
		/// Focus inside the floating panel counts as focus of this box; Leave uses this to keep the
		/// panel open while the user works in it.
		/// </summary>
		public override bool Focused => base.Focused || _ucBazaryab.Focused;
        /// <summary>
        /// True once this control's Dispose has run, even before the base control reports disposal.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Forwarded to the panel because both this box and the panel pass it to every
        /// TafsilBusiness lookup, so set it before SetOrderAsync or typing.
        /// </summary>
        public string ContextGuid
        {
	        get => _contextGuid;
	        set
	        {
		        _contextGuid = value;
		        _ucBazaryab.ContextGuid = value;
	        }
        }

        /// <summary>
        /// Read live from the panel's order item: the GUIDs are null when there is no item, and the
        /// prices fall back to 0.
        /// </summary>
        public Guid? Visitor1TafsilGuid => _ucBazaryab?.OrderItem?.B1TafsilGuid;
        public Guid? Visitor2TafsilGuid => _ucBazaryab?.OrderItem?.B2TafsilGuid;
		public Guid? Visitor3TafsilGuid => _ucBazaryab?.OrderItem?.B3TafsilGuid;
        public Guid? Visitor4TafsilGuid => _ucBazaryab?.OrderItem?.B4TafsilGuid;
        public decimal Visitor1Price => _ucBazaryab?.OrderItem?.B1 ?? 0;
        public decimal Visitor2Price => _ucBazaryab?.OrderItem?.B2 ?? 0;
        public decimal Visitor3Price => _ucBazaryab?.OrderItem?.B3 ?? 0;
        public decimal Visitor4Price => _ucBazaryab?.OrderItem?.B4 ?? 0;

        /// <summary>
        /// Sums Left offsets up the parent chain, including the child that sits directly on the
        /// form, giving a form-client X. Example: box at Left 10 in a panel at Left 30 on the form
        /// gives 40. With no Form ancestor the walk reaches a null parent, the exception is logged
        /// and 0 is returned.
        /// </summary>
        private int GetLeft()
		{
            try
            {
				var left = 0;
				Control ctrl = this;

				while (!(ctrl.Parent is Form))
				{
					left += ctrl.Left;
					ctrl = ctrl.Parent;
				}

				return left + ctrl.Left;
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
		}

		/// <summary>
		/// Same walk as GetLeft, using Top offsets to give a form-client Y.
		/// </summary>
		private int GetTop()
		{
            try
            {
				var top = 0;
				Control ctrl = this;

				while (!(ctrl.Parent is Form))
				{
					top += ctrl.Top;
					ctrl = ctrl.Parent;
				}

				return top + ctrl.Top;
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
		}

		/// <summary>
		/// Returns null when no Form ancestor exists; Enter then fails on form.Controls and only
		/// logs.
		/// </summary>
		private Form GetForm()
		{
			try
			{
                Control ctrl = this;

                while (!(ctrl.Parent is Form))
                {
                    ctrl = ctrl.Parent;
                }

                return (Form)ctrl.Parent;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
		}

		/// <summary>
		/// The _isDisposed flag turns repeat calls into no-ops. The pending SetOrderAsync wait is
		/// cancelled before the handlers are unhooked.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
				{
					return;
				}
				_isDisposed = true;
				_setOrderToken?.Cancel();
				_setOrderToken?.Dispose();
				_setOrderToken = null;


				_ucBazaryab.DeleteVisitor -= UcBazaryabOnDeleteVisitor;
				_ucBazaryab.SelectVisitor1 -= _ucBazaryab_SelectVisitor1;
				_ucBazaryab.SelectVisitor2 -= UcBazaryabOnSelectVisitor2;
				_ucBazaryab.SelectVisitor3 -= UcBazaryabOnSelectVisitor3;
				_ucBazaryab.SelectVisitor4 -= UcBazaryabOnSelectVisitor4;
				_ucBazaryab.Leave -= UCSelectBazaryab_Leave;



				Leave -= UCSelectBazaryab_Leave;

				_ucBazaryab.DeleteVisitor -= UcBazaryabOnDeleteVisitor;
				_ucBazaryab.SelectVisitor1 -= _ucBazaryab_SelectVisitor1;
				_ucBazaryab.SelectVisitor2 -= UcBazaryabOnSelectVisitor2;
				_ucBazaryab.SelectVisitor3 -= UcBazaryabOnSelectVisitor3;
				_ucBazaryab.SelectVisitor4 -= UcBazaryabOnSelectVisitor4;

				Enter -= UCSelectBazaryab_Enter;
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
                Log.Error(ex, "");
            }
		}

		/// <summary>
		/// The returned Task is not awaited, so only exceptions thrown before a handler's first
		/// await reach this catch.
		/// </summary>
		private void RaiseDeleteEvent(int visitorIndex)
		{
            try
            {
				if (DeleteVisitor != null)
	                DeleteVisitor?.Invoke(visitorIndex);
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
		}

		private void RaiseV1Event(Guid visitorTafsilGuid)
		{
            try
            {
				if (SelectVisitor1 != null)
	                SelectVisitor1?.Invoke(visitorTafsilGuid);
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
		}
		private void RaiseV2Event(Guid visitorTafsilGuid)
		{
            try
            {
				if (SelectVisitor2 != null)
	                SelectVisitor2?.Invoke(visitorTafsilGuid);
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
		}

		private void RaiseV3Event(Guid visitorTafsilGuid)
		{
            try
            {
				if (SelectVisitor3 != null)
	                SelectVisitor3?.Invoke(visitorTafsilGuid);
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
		}
		private void RaiseV4Event(Guid visitorTafsilGuid)
		{
            try
            {
				if (SelectVisitor4 != null)
	                SelectVisitor4?.Invoke(visitorTafsilGuid);
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
		}



		/// <summary>
		/// The same Leave handler is attached to both the box and the panel, so leaving either one
		/// runs the hide check.
		/// </summary>
		public UCSelectBazaryab()
		{
            try
            {
				_ucBazaryab = new UCBazaryab();
				_ucBazaryab.DeleteVisitor += UcBazaryabOnDeleteVisitor;
				_ucBazaryab.SelectVisitor1 += _ucBazaryab_SelectVisitor1;
				_ucBazaryab.SelectVisitor2 += UcBazaryabOnSelectVisitor2;
				_ucBazaryab.SelectVisitor3 += UcBazaryabOnSelectVisitor3;
				_ucBazaryab.SelectVisitor4 += UcBazaryabOnSelectVisitor4;
				_ucBazaryab.Leave += UCSelectBazaryab_Leave;

				Enter += UCSelectBazaryab_Enter;
				Leave += UCSelectBazaryab_Leave;
				TextChanged += UCSelectBazaryab_TextChanged;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

		/// <summary>
		/// Returns a completed task at once, so the panel does not wait for this control's
		/// subscribers to finish.
		/// </summary>
		private Task UcBazaryabOnSelectVisitor4(Guid visitorTafsilGuid)
		{
			try
			{
				RaiseV4Event(visitorTafsilGuid);
			}
			catch (Exception ex)
			{
                Log.Error(ex, "");
            }

			return Task.CompletedTask;
		}

		private Task UcBazaryabOnSelectVisitor3(Guid visitorTafsilGuid)
		{
			try
			{
				RaiseV3Event(visitorTafsilGuid);
			}
			catch (Exception ex)
			{
                Log.Error(ex, "");
            }

			return Task.CompletedTask;
		}


		private Task UcBazaryabOnSelectVisitor2(Guid visitorTafsilGuid)
		{
			try
			{
				RaiseV2Event(visitorTafsilGuid);
			}
			catch (Exception ex)
			{
                Log.Error(ex, "");
            }

			return Task.CompletedTask;
		}
		private Task _ucBazaryab_SelectVisitor1(Guid visitorTafsilGuid)
		{
			try
			{
				RaiseV1Event(visitorTafsilGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

			return Task.CompletedTask;
		}

		private Task UcBazaryabOnDeleteVisitor(int visitorIndex)
		{
			RaiseDeleteEvent(visitorIndex);

			return Task.CompletedTask;
		}

		/// <summary>
		/// The panel is added to the form itself so it is not clipped by intermediate containers.
		/// It sits directly under the box, with its right edge aligned to the box's right edge.
		/// Example: box Left 200, Width 120, panel Width 300 gives panel Left 20.
		/// </summary>
		private void UCSelectBazaryab_Enter(object sender, EventArgs e)
		{
				try
				{
					var left = GetLeft();
					var top = GetTop();
					var form = GetForm();
					form.Controls.Add(_ucBazaryab);
					_ucBazaryab.Top = top + Height;
					_ucBazaryab.Left = left + Width - _ucBazaryab.Width;
					_ucBazaryab.Visible = true;
					_ucBazaryab.BringToFront();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
		/// <summary>
		/// The 100 ms delay lets focus settle on the panel before Focused is checked. If focus
		/// moved from the box into the panel, the panel stays open.
		/// </summary>
		private async void UCSelectBazaryab_Leave(object sender, EventArgs e)
		{
			int currLine = 0;
			
			try
			{
				await Task.Delay(100);
				if (Focused)
				{
					return;
				}

				// currLine marks which step was reached so the log entry shows where a failure
				// happened.
				currLine = 1;
				_ucBazaryab.Visible = false;
				currLine = 20;
				var tafsil1 = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
					_ucBazaryab?.OrderItem?.B1TafsilGuid ?? Guid.Empty);

				currLine = 30;
				// Text that did not match a customer is replaced by visitor 1's code, or cleared
				// when none is set.
				Text = tafsil1?.Code.ToString() ?? "";
				BackColor = Color.White;
			}
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{currLine}");
            }
		}

		private async void UCSelectBazaryab_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (!Focused)
				{
					return;
				}

				// Only text changes made while the box itself holds focus start a lookup, so Text
				// writes from Leave after focus has gone do not.
				if (!base.Focused)
				{
					return;
				}

				// Looks up a customer-type tafsil by the typed numeric code; this runs on every
				// text change.
				var cls = await TafsilBusiness.GetByTypeAndCodeAsync(ContextGuid, EnSystem.Accounting, HesabType.Customers, (long)Text.ParseToLong());

				// When there is no match, the panel keeps its previous visitor 1 and no event is
				// raised.
				if (cls == null || cls.Guid == Guid.Empty)
				{
					return;
				}


				// The panel is updated before SelectVisitor1 subscribers are notified.
				await _ucBazaryab.SetV1GuidAsync(cls.Guid);

				RaiseV1Event(cls.Guid);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
