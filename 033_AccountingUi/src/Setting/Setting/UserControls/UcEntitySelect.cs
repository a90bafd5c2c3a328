/*
 * Fills a drop-down list with the active records of one kind and tracks which record is chosen,
 * even before the list has loaded. Init stores the context, the kind and the wanted record, clears
 * the loaded flag and starts LoadAsync without awaiting it. LoadAsync reads the records through
 * ReadAsync, waits for a window handle, and then, on the UI thread, fills the list, sets the flag
 * and selects the pending record. Until the flag is set, the Guid property reads and writes only
 * the pending value. After that, Guid reads the selected item, and writing it also selects that
 * item in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// Picks one record of a kind (EnEntity) from a list: the default customer group or title, the
    /// kiosk's product group, the product of extra services. Init loads the active records of the
    /// kind and selects the given one; Guid is the chosen record (null for the empty choice, which
    /// is offered when Init is told to allow it).
    /// </summary>
    public class UcEntitySelect : UserControl, IHasContext
    {
        private readonly ComboBox cmb;
        private Guid? _pending;
        private bool _loaded;

        public string ContextGuid { get; private set; }
        public EnEntity Entity { get; private set; }

        public Guid? Guid
        {
            // Before loading finishes, a caller that sets and then reads Guid gets its own value
            // back. After loading, a value that matches no item reads back as the empty item's
            // null, or as null when nothing could be selected.
            get => _loaded ? (cmb.SelectedItem as Item)?.Guid : _pending;
            set
            {
                _pending = value;
                if (_loaded) Select(value);
            }
        }

        public UcEntitySelect()
        {
            RightToLeft = RightToLeft.Yes;
            cmb = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            Controls.Add(cmb);
            Height = cmb.Height;
        }

        /// <summary>Loads the records of the kind in the background and selects selectedGuid.</summary>
        public void Init(string contextGuid, EnEntity entity, Guid? selectedGuid, bool allowEmpty)
        {
            ContextGuid = contextGuid;
            Entity = entity;
            _pending = selectedGuid;
            _loaded = false;
            // The task is discarded here because LoadAsync catches and logs its own errors.
            // Calling Init again starts a second load, and each load fills the list when it
            // finishes.
            _ = LoadAsync(allowEmpty);
        }

        private async Task LoadAsync(bool allowEmpty)
        {
            try
            {
                var items = new List<Item>();
                if (allowEmpty)
                    items.Add(new Item(null, ""));
                items.AddRange(await ReadAsync());

                // BeginInvoke needs a handle, so this polls every 100 ms until one exists. If the
                // control is disposed in the meantime, the load stops without filling anything.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed) return;
                }
                BeginInvoke(new Action(() =>
                {
                    cmb.Items.Clear();
                    cmb.Items.AddRange(items.Cast<object>().ToArray());
                    _loaded = true;
                    // This runs after the items are in place, so it applies whichever value was
                    // last given to Init or to the Guid setter.
                    Select(_pending);
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task<IEnumerable<Item>> ReadAsync()
        {
            switch (Entity)
            {
                case EnEntity.CustomerGroup:
                    // Customer groups and titles are limited to active records by the call itself,
                    // while product groups and products are filtered on Status here. A null result
                    // from any call becomes an empty sequence.
                    return (await CusGroupBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, status: true, isLoadWithGuidEmpty: false))
                        ?.Select(q => new Item(q.Guid, q.Name)) ?? Enumerable.Empty<Item>();
                case EnEntity.CustomerTitle:
                    return (await CusTitleBusiness.GetAllAsync(ContextGuid, true))
                        ?.Select(q => new Item(q.Guid, q.Name)) ?? Enumerable.Empty<Item>();
                case EnEntity.ProductGroup:
                    return (await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { System = EnSystem.Accounting, LoadParentWithGuidEmpty = false }))
                        ?.Where(q => q.Status).Select(q => new Item(q.Guid, q.Name)) ?? Enumerable.Empty<Item>();
                case EnEntity.Product:
                    return (await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))
                        ?.Where(q => q.Status).Select(q => new Item(q.Guid, q.Name)) ?? Enumerable.Empty<Item>();
                // A kind not handled here yields no records, which leaves only the empty item when
                // allowEmpty was set.
                default:
                    return Enumerable.Empty<Item>();
            }
        }

        private void Select(Guid? guid)
        {
            // For example, a guid that is absent from the list falls back to the empty item if
            // Init added one; otherwise the selection is cleared.
            var item = cmb.Items.OfType<Item>().FirstOrDefault(q => q.Guid == guid)
                       ?? cmb.Items.OfType<Item>().FirstOrDefault(q => q.Guid == null);
            cmb.SelectedItem = item;
        }

        private sealed class Item
        {
            public Item(Guid? guid, string name)
            {
                Guid = guid;
                Name = name ?? "";
            }

            public Guid? Guid { get; }
            public string Name { get; }
            public override string ToString() => Name;
        }
    }
}
