/*
 * Translates the visible text of a form's control tree through the shared language service, and
 * can also hook the supplied Enter, Leave and change handlers onto matching input controls.
 * Transelate walks the tree with CeckControl, which hands each control to ChangeControlText; that
 * method picks a translation strategy by control type and then attaches events. Each form's
 * attached handlers are kept in _forms so that Parent_Disposed can detach them when the form is
 * disposed. Nothing runs unless the language service reports that the UI should be translated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.CurrencyTextBox;
using FormCustom.Forms;
using Serilog;

namespace FormCustom;

public static partial class ControlUtilities
{
	/// <summary>
	/// Maps each form to the controls and handler sets attached to it, so the handlers can be
	/// removed again on disposal.
	/// </summary>
	private static ConcurrentDictionary<BaseForm, List<Tuple<Control, EventHolder>>> _forms =
		new ConcurrentDictionary<BaseForm, List<Tuple<Control, EventHolder>>>();

	/// <summary>
	/// Lets only one disposal cleanup run at a time.
	/// </summary>
	private static SemaphoreSlim _fromDisposeSemaphore = new SemaphoreSlim(1, 1);

	internal static void Transelate(BaseForm parent, BaseFormConfig config, EventHolder events)
	{
		try
		{
			if (!PacketParser.LanguageAndCalendar.Instance.TranslateUi())
			{
				return;
			}

			if (!parent.Visible
				|| parent.IsDisposed)
			{
				return;
			}

			// The list is created only when handlers are supplied, so translation without events
			// records nothing.
			var handledEvents = (events == null) ? null : new List<Tuple<Control, EventHolder>>();
			if (events != null)
			{
				_forms.TryAdd(parent, handledEvents);
				parent.Disposed += Parent_Disposed;
			}

			CeckControl(handledEvents, parent.Controls, config, events);
			if (parent.ContextMenuStrip != null)
			{
				ChangeControlText(handledEvents, (Control)parent.ContextMenuStrip, config, events);
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// Detaches every handler recorded for the disposed form, using the same CheckBox or
	/// TextChanged choice that was made when it was attached.
	/// </summary>
	private static async void Parent_Disposed(object sender, EventArgs e)
	{
		try
		{
			await _fromDisposeSemaphore.WaitAsync();
			GC.Collect();
			var parent = (BaseForm)sender;
			parent.Disposed -= Parent_Disposed;
			// A form that never registered handlers has no entry here, so nothing is detached.
			if (_forms.TryRemove(parent, out List<Tuple<Control, EventHolder>> handledEvents))
			{
				foreach (Tuple<Control, EventHolder> item in handledEvents)
				{
					if (item.Item2.c_OnLeave != null)
					{
						item.Item1.Leave -= item.Item2.c_OnLeave;
					}

					if (item.Item2.c_OnEnter != null)
					{
						item.Item1.Enter -= item.Item2.c_OnEnter;
					}

					if (item.Item2.c_ControlChanged != null)
					{
						if (item.Item1 is CheckBox itemControl)
						{
							itemControl.CheckedChanged -= item.Item2.c_ControlChanged;
						}
						else
						{
							item.Item1.TextChanged -= item.Item2.c_ControlChanged;
						}
					}
				}
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
		finally
		{
			// Runs on both success and failure, so a throwing cleanup does not keep the next one
			// waiting.
			_fromDisposeSemaphore.Release();
		}
	}

	/// <summary>
	/// Translates the children of the control but not the control's own Text, and attaches no
	/// handlers.
	/// </summary>
	public static void Transelate(this Control control, BaseFormConfig config = null)
	{
		try
		{
			if (!PacketParser.LanguageAndCalendar.Instance.TranslateUi())
			{
				return;
			}

			if (!control.Visible
				|| control.IsDisposed)
			{
				return;
			}

			CeckControl(null, control.Controls, config, null);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// Recursion skips UserControl children because ChangeControlText already descends into a
	/// UserControl; descending here too would translate its children twice.
	/// </summary>
	private static void CeckControl(List<Tuple<Control, EventHolder>> controlsEvent,
		Control.ControlCollection objects, BaseFormConfig config, EventHolder events)
	{
		try
		{
			foreach (Control c in objects)
			{
				ChangeControlText(controlsEvent, c, config, events);
				if (c.Controls.Count > 0 && !(c is UserControl))
				{
					CeckControl(controlsEvent, c.Controls, config, events);
				}
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private static void ChangeControlText(List<Tuple<Control, EventHolder>> handledEvents, Control item,
		BaseFormConfig config, EventHolder events)
	{
		try
		{
			// A missing config is replaced with a default one, which is then passed down to nested
			// calls.
			if (config == null)
			{
				config = new BaseFormConfig();
			}

			// The attached context menu is translated first, as its own item, before the control
			// itself.
			if (item.ContextMenuStrip != null)
			{
				ChangeControlText(handledEvents, (Control)item.ContextMenuStrip, config, events);
			}

			// The first matching case wins, so StatusStrip, ContextMenuStrip and MenuStrip must
			// stay above ToolStrip, which they derive from.
			switch (item)
			{
				case DataGridView dataGridView:
				{
					foreach (DataGridViewColumn col in dataGridView.Columns)
					{
						col.HeaderText = PacketParser.LanguageAndCalendar.Instance.GetValue(col.HeaderText);
					}

					break;
				}
				case RibbonBar ribbonBar:
				{
					foreach (BaseItem cmd in ribbonBar.Items)
					{
						cmd.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cmd.Text);
					}

					break;
				}
				case RibbonControl ribbonBar:
				{
					foreach (BaseItem cmd in ribbonBar.Items)
					{
						cmd.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cmd.Text);
					}

					break;
				}
				case DevComponents.DotNetBar.TabControl tab:
				{
					foreach (TabItem ti in tab.Tabs)
					{
						ti.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(ti.Text);
					}

					break;
				}
				case SuperTabControl superTab:
				{
					foreach (SuperTabItem ti in superTab.Tabs)
					{
						ti.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(ti.Text);
					}

					break;
				}
				case StatusStrip statusStrip:
				{
					foreach (object obj in statusStrip.Items)
					{
						if (obj is ToolStripSplitButton splitButton)
						{
							splitButton.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(splitButton.Text);

							if (!splitButton.HasDropDownItems)
							{
								continue;
							}

							foreach (object obj2 in splitButton.DropDownItems)
							{
								if (obj2 is ToolStripDropDownItem toolStripDropDownItem)
								{
									toolStripDropDownItem.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(toolStripDropDownItem.Text);
								}
							}

							continue;
						}

						if (obj is ToolStripStatusLabel statusLabel)
						{
							statusLabel.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(statusLabel.Text);
							continue;
						}

						if (obj is ToolStripDropDownButton DropDownButton)
						{
							DropDownButton.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(DropDownButton.Text);

							if (!DropDownButton.HasDropDownItems)
							{
								continue;
							}

							foreach (object obj2 in DropDownButton.DropDownItems)
							{
								if (obj2 is ToolStripDropDownItem toolStripDropDownItem)
								{
									toolStripDropDownItem.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(toolStripDropDownItem.Text);
								}
							}

							continue;
						}

						// Any other item type throws here; the catch below logs it, and the
						// remaining items and the event wiring for this strip are skipped.
						throw new Exception($"statusStrip.Items contains not defined type({obj.GetType().Name})");
					}

					break;
				}
				case ContextMenuStrip contextMenuStrip:
				{
					foreach (ToolStripItem cmd in contextMenuStrip.Items)
					{
						cmd.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cmd.Text);
					}

					break;
				}
				case UserControl userControl:
				{
					if (userControl.ContextMenuStrip != null && userControl.ContextMenuStrip.Items.Count > 0)
					{
						foreach (ToolStripItem cmd in userControl.ContextMenuStrip.Items)
						{
							cmd.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cmd.Text);
						}
					}

					CeckControl(handledEvents, userControl.Controls, config, events);

					break;
				}
				case MenuStrip menuStrip:
				{
					foreach (ToolStripMenuItem cmd in menuStrip.Items)
					{
						cmd.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cmd.Text);
						// Descends into the submenus of each top-level item.
						ChangeControlText(cmd);
					}

					break;
				}
				// These controls keep their text as it is, so user input and container controls
				// are not passed to the translator.
				case WebBrowser _:
				case TextBox _:
				case ComboBox _:
				case SplitContainer _:
				{
					break;
				}
				// Only label items are translated; buttons and other items keep their text.
				case ToolStrip toolStrip:
				{
					foreach (object obj in toolStrip.Items)
					{
						if (obj is ToolStripLabel label)
						{
							label.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(label.Text);
						}
					}

					break;
				}
				default:
					// Any other control has its single Text property translated.
					item.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(item.Text);
					break;
			}

			if (handledEvents != null && events != null)
			{
				if (events.c_OnEnter != null || events.c_OnEnter != null || events.c_ControlChanged != null)
				{
					var ret = false;
					Type currentType = item.GetType();
					// A CheckBox reports its changes through CheckedChanged; every other control
					// reports them through TextChanged.
					if (item is CheckBox cb)
					{
						if (events.c_ControlChanged != null)
						{
							cb.CheckedChanged += events.c_ControlChanged;
							ret = true;
						}
					}
					else
					{
						if (events.c_ControlChanged != null)
						{
							item.TextChanged += events.c_ControlChanged;
							ret = true;
						}
					}

					// Enter and Leave are attached only when both handlers exist, and only to the
					// listed types; the comparison is on the exact runtime type, so subclasses do
					// not match.
					if (events.c_OnLeave != null && events.c_OnEnter != null)
					{
						if (currentType == typeof(TextBox)
							|| currentType == typeof(TextBoxX)
							|| currentType == typeof(ComboBox)
							|| currentType == typeof(ComboBoxEx)
							|| currentType == typeof(NumericUpDown)
							|| currentType == typeof(MaskedTextBoxAdv)
							|| currentType == typeof(CheckBox)
							|| currentType == typeof(TextBoxFa)
							|| currentType == typeof(DateBoxFa))
						{
							item.Leave += events.c_OnLeave;
							item.Enter += events.c_OnEnter;
							ret = true;
						}
					}

					// Only controls that actually received a handler are recorded for later
					// removal.
					if (ret)
					{
						handledEvents.Add(new Tuple<Control, EventHolder>(item, events));
					}
				}
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	/// <summary>
	/// Translates every nested menu item at any depth; separators and other non-menu items are
	/// skipped.
	/// </summary>
	private static void ChangeControlText(ToolStripMenuItem menuItem)
	{
		try
		{
			if (menuItem.DropDownItems != null)
			{
				foreach (object obj in menuItem.DropDownItems)
				{
					if (obj is ToolStripMenuItem cmd)
					{
						cmd.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cmd.Text);
						ChangeControlText(cmd);
					}
				}
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}
}
