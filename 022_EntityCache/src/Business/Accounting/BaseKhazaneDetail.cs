/*
 * Abstract base for detail entries that carry a price, an ordinal, timestamps and lists of
 * attached files, and that notify listeners when these change. Price and ordinal can be changed
 * from outside only through SetPrice and SetOrdinal, which pass the calling EnSystem to decide
 * whether to raise an event. SetPrice notifies unless the caller is WpfClient, and SetOrdinal
 * notifies only for CacheService. Dispose raises OnDisposed once and then detaches the price and
 * dispose handlers. Subclasses supply the description, the type, the file part and the short
 * description.
 */
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Sanad;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public abstract class BaseKhazaneDetail : Serializable<BaseKhazaneDetail>, IHasContext,
        INotifyPropertyChanged, IFileAttachment, IHasJustGuid
    {
        private bool _isDisposed;

        public string ContextGuid { get; set; }

        /// <summary>
        /// Each instance gets a fresh Guid unless one is assigned after construction.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Defaults to the value of DateManagment.DateM at the moment the instance is created.
        /// </summary>
        public virtual DateTime DateM { get; set; } = DateManagment.DateM;

        /// <summary>
        /// Reports disposed if either the base class or this class has marked the object disposed.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public decimal Price { get; protected set; }
        public string TypeStr => Type.GetDisplay();

        public int Ordinal { get; private set; }

        /// <summary>
        /// No zero padding, so 9:05 is shown as "9:5".
        /// </summary>
        public string Time => $"{DateM.Hour}:{DateM.Minute}";

        public Guid? MasterGuid { get; set; }
        public IReadOnlyCollection<FileInfoBusiness> AddedFiles => _addedFileList;

        public IReadOnlyCollection<FileInfoBusiness> RemovedFiles => _removedFileList;

        public DateTime? DateUtc { get; set; }

        public abstract string DescriptionForUi { get; }

        public abstract KhazaneType Type { get; }

        public abstract FileManagement_Parts Part { get; }

        public override void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                // The flag is set before the event is raised, so a handler that calls Dispose
                // again returns at once.
                _isDisposed = true;

                if (OnDisposed != null)
                    PacketParser.Utilities.RaiseEvent(OnDisposed, this, EventArgs.Empty);


                // Clearing these handlers lets subscribers be released along with this object.
                OnPriceChange = null;
                OnDisposed = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void SetOrdinal(EnSystem system, int value, CancellationToken token = default)
        {
            try
            {
                if (IsDisposed) return;

                // The exception is caught below and only logged, so a negative value, such as -1,
                // leaves Ordinal unchanged and the caller sees no error.
                if (value < 0)
                    throw new ArgumentException($"value({value}) is not valid for BaseKhazaneDetail.Ordinal");

                var oldV = Ordinal;

                Ordinal = value;

                // Only CacheService callers raise the event, and the event args carry both the old
                // and the new ordinal.
                if (system == EnSystem.CacheService && Ordinal >= 0 && OnOrdinalChanged != null)
                    OnOrdinalChanged.RaiseEvent(this, new OrdinalChangedEventArgs(oldV, value, Guid, system), token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public event Func<object, EventArgs, Task> OnPriceChange;
        public event Func<object, EventArgs, Task> OnDisposed;
        public event PropertyChangedEventHandler PropertyChanged;
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;

        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();

        /// <summary>
        /// Added files are kept in their own list, separate from removed files, and are exposed
        /// through AddedFiles.
        /// </summary>
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return Core.BaseFileAttachmentBusiness.AddFileAsync(file, _addedFileList);
        }

        public abstract Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default,
            string tranName = "");

        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return Core.BaseFileAttachmentBusiness.RemoveFileAsync(file, _removedFileList);
        }

        public void SetPrice(EnSystem system, decimal value, CancellationToken token = default)
        {
            try
            {
                // Setting the same value again, such as 10 when Price is already 10, does nothing
                // and raises no event.
                if (Price == value) return;

                Price = value;
                // A WpfClient caller updates the value without notifying listeners.
                if (system == EnSystem.WpfClient) return;

                if (OnPriceChange != null)
                    PacketParser.Utilities.RaiseEvent(OnPriceChange, this, EventArgs.Empty, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Unlike SetOrdinal, errors here are logged and then rethrown to the caller.
                throw;
            }
        }
    }
}
