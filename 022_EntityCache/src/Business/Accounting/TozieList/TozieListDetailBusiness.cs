/*
 * One detail row of a TozieList master, linking MasterGuid to a referenced document given by
 * AsGuid and AsType. Disposal is idempotent: the first call sets a local flag and disposes the
 * Serializable base, and later calls return at once.
 */
using System;

namespace EntityCache.Business.Accounting.TozieList
{
	using System;
	using global::PacketParser.Entities;
	using global::PacketParser.Entities.Interfaces;
	using global::PacketParser.Entities.Interfaces.Accounting.TozieList;
	using Serilog;

	public class TozieListDetailBusiness : Serializable<TozieListDetailBusiness>, ITozieListDetail, PacketParser.Entities.Interfaces.IHasContext
	{
		private bool _isDisposed;

		/// <summary>
		///Model Guid
		/// </summary>
		public Guid Guid { get; set; }

		/// <summary>
		/// Master GUID
		/// </summary>
		public Guid MasterGuid { get; set; }

		/// <summary>
		/// As Guid
		/// </summary>
		public Guid AsGuid { get; set; }

		/// <summary>
		/// As Type
		/// </summary>
		public Document AsType { get; set; }

		public string ContextGuid { get; set; }

		/// <summary>
		/// True once either this class or the base reports disposal.
		/// </summary>
		public bool IsDisposed => base.IsDisposed || _isDisposed;

		public DateTime Modified { get; set; } = DateTime.Now;
		public bool Status { get; set; } = true;

		#region Constructors


		public TozieListDetailBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}

		#endregion

		#region Methods

		public override void Dispose() => Dispose(true);

		/// <summary>
		/// The disposing argument is ignored. Errors from the base Dispose are logged, not thrown,
		/// and because the flag is already set by then, a failed dispose is not retried.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
					return;
				_isDisposed = true;
				base.Dispose();
			}
			catch (Exception E)
			{
				Log.Error(E, "");
			}

		}
		#endregion
	}
}
