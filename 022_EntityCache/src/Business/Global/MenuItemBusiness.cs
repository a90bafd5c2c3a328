using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.EventArgs.Sanad;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// An entry of a menu (MenuBusiness), pointing at an item of the kind given by Type, in the order
    /// given by Ordinal.
    /// </summary>
    public class MenuItemBusiness : Serializable<MenuItemBusiness>, IMenuItem, IHasGuid, IHasContext
    {
        public MenuItemBusiness(string contextGuid, MenuBusiness master)
        {
            ContextGuid = contextGuid;
            if (master != null)
                MasterGuid = master.Guid;
        }

        /// <summary>
        /// Raised once when the item is disposed; the menu then drops it and renumbers the rest.
        /// </summary>
        public event Func<object, System.EventArgs, Task> OnDisposed;
        /// <summary>
        /// Raised when the item itself moves to another place, so the menu can swap it with the
        /// item standing there.
        /// </summary>
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;

        #region Properties
        public string ContextGuid { get; set; }
        public EnMenuItemType Type { get; set; }
        public Guid TypeGuid { get; set; }
        public int Ordinal { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
        #endregion

        /// <summary>
        /// Moves the item to the place value. A move asked for by the item's own user (no sender)
        /// is reported through OnOrdinalChanged; a move caused by another item (the sender, in a
        /// swap) is not, so a swap never starts another one.
        /// </summary>
        public void SetOrdinalChange(EnSystem system, int value, object sender = null)
        {
            if (IsDisposed) return;
            var oldValue = Ordinal;
            Ordinal = value;
            if (sender == null && oldValue != value && OnOrdinalChanged != null)
                OnOrdinalChanged.RaiseEvent(this, new OrdinalChangedEventArgs(oldValue, value, Guid, system));
        }

        public override void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            base.Dispose(disposing);
            var handler = OnDisposed;
            OnOrdinalChanged = null;
            OnDisposed = null;
            handler?.RaiseEvent(this, new System.EventArgs());
        }
    }
}
