/*
 * Extension helpers for WinForms code. The CheckVisibility overloads write a Serilog error for
 * each state that makes a form or user control unfit for UI work: hidden, no handle yet, needing
 * Invoke, or disposed. Each entry is tagged with the caller's member name and file path, which the
 * compiler fills in. The IWin32Window overload casts to Form, and the UserControl overload
 * finishes by checking its parent form, so both end in the Form overload. ToBindingList and
 * ToSortableBindingList copy a sequence into a bindable list, drop null items, return null on
 * cancellation and log exceptions with the step reached.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using static PacketParser.Entities.WebErrorLog;

namespace FormCustom
{
	public static partial class Utilities
	{
		/// <summary>
		/// The owner must be a Form, because the cast sits outside any try and throws for other
		/// window types.
		/// </summary>
		public static void CheckVisibility(this IWin32Window owner, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
			[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "")
		{
			// These values are null only when a caller passes null explicitly, since the
			// attributes otherwise supply them. The text replaces null so the log line stays
			// readable.
			if (sourceFilePath == null)
			{
				sourceFilePath = "sourceFilePath is null";
			}

			if (memberName == null)
			{
				memberName = "memberName is null";
			}

			CheckVisibility((Form)owner, memberName, sourceFilePath);
		}


		public static void CheckVisibility(this Form owner, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
			[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "")
		{
			// Each check is independent, so one call can log several errors. The catch keeps this
			// diagnostic helper from throwing into the calling UI code.
			try
			{
				var desc = " Desc=> name:" + owner.Name;
				if (owner == null)
				{
					Serilog.Log.Error("owner is null! " + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (!owner.Visible)
				{
					Serilog.Log.Error("owner(is form) is not visible!!!! " + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (!owner.IsHandleCreated)
				{
					Serilog.Log.Error("owner(is form) handler has not been created!!!! " + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (owner.InvokeRequired)
				{
					Serilog.Log.Error("owner(is form) invokeRequired!!!! " + desc);
				}

				if (owner.IsDisposed)
				{
					Serilog.Log.Error("owner(is form) isDisposed!!!! " + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "error in catch of checkVisibility.  memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
			}


		}

		public static void CheckVisibility(this UserControl owner, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
			[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "")
		{
			try
			{
				var desc = "ownerName(" + owner.Name + ") on Form(" + owner.FindForm()?.Name + ")";
				if (owner == null)
				{
					Serilog.Log.Error("owner(control) is null! desc:" + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (!owner.Visible)
				{
					Serilog.Log.Error("owner(control) is not visible!!!! desc:" + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (!owner.IsHandleCreated)
				{
					Serilog.Log.Error("owner(control) handler has not been created!!!! desc:" + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (owner.InvokeRequired)
				{
					Serilog.Log.Error("owner(control) invokeRequired!!!! desc:" + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				if (owner.IsDisposed)
				{
					Serilog.Log.Error("owner(control) isDisposed!!!! desc:" + desc + " and memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
				}

				// The containing form is checked after the control itself. This nested call
				// records this method as its caller, not the original caller.
				owner.FindForm().CheckVisibility();

			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "error in catch  of checkVisibility2.  memberName is " + memberName + " and sourceFilePath=" + sourceFilePath);
			}
		}



		/// <summary>
		/// An exception is logged and the list built so far is returned. Null or empty input gives
		/// an empty list. The step value, from 1 to 4, tells the log entry how far the copy got.
		/// </summary>
		public static BindingList<T> ToBindingList<T>(this IEnumerable<T> items, CancellationToken token = default(CancellationToken))
		{
			var step = 0;
			var ls = new BindingList<T>();

			try
			{
				step = 1;
				// The source is turned into a list once, before any item is added.
				var lsTemp = items?.ToList();
				step = 2;
				if (lsTemp != null && lsTemp.Any())
				{
					step = 3;
					foreach (var item in lsTemp.Where(item => item != null))
					{
						// Cancellation is checked before each item, so a request after the last
						// item still returns the full list, not null.
						if (token.IsCancellationRequested)
							return null;

						step = 4;
						ls.Add(item);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogInstance.StartLog(ex, "edited in 1399/12/06 - line=" + step);

			}

			return ls;
		}


		/// <summary>
		/// Works like ToBindingList, but steps run from 10 to 14 so log entries can tell the two
		/// apart. The Any check and ToList each enumerate the source, so a sequence that can only
		/// be read once gives the loop nothing to add.
		/// </summary>
		public static SortableBindingList<T> ToSortableBindingList<T>(this IEnumerable<T> items, CancellationToken token = default(CancellationToken))
		{
			var step = 0;
			var ls = new SortableBindingList<T>();

			try
			{
				step = 10;
				if (items == null || !items.Any())
				{
					return ls;
				}

				step = 11;
				var lsTemp = items?.ToList();
				step = 12;
				if (lsTemp != null && lsTemp.Any())
				{
					step = 13;
					foreach (var item in lsTemp.Where(item => item != null))
					{
						// A cancelled call returns null, not a partial list, so callers must
						// handle null.
						if (token.IsCancellationRequested)
							return null;

						step = 14;
						ls.Add(item);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogInstance.StartLog(ex, "edited in 1399/12/06 - line=" + step);

			}

			return ls;
		}



	}
}
