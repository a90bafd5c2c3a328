/*
 * Gives document business objects a shared check, run before save or delete, on whether the
 * accounting voucher they point to by number can still hold them. It also keeps per-instance lists
 * of files to attach or detach. CheckSanadValidationAsync gets the document's type, temporary
 * flag, date, voucher number and stored copy from the subclass. It loads vouchers through
 * SanadBusiness.GetAsync and puts every failure into a ReturnedSaveFuncInfo rather than throwing.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Interfaces;
using Serilog;

namespace EntityCache.Business.Core
{
    public abstract class BaseSanadBusiness<T> : BaseBusiness<T>, IHasChangeStatus, IFileAttachment, IHasJustGuid
    {
        public abstract Document SanadType { get; }
        public abstract bool GetIsTemp();
        public abstract DateTime GetDate();
        public abstract Guid Guid { get; set; }


        public abstract override EntityChangeSt ChangeStatus { get; set; }

        public abstract Task<int> GetSanadNumberAsync(CancellationToken token, string tranName = "");
        public abstract Task<BaseSanadBusiness<T>> GetOldItemAsync(EnSystem system, CancellationToken token, string tranName = "");


        /// <summary>
        /// Returns an empty result, meaning no errors, when the cache source is not Exe, the type
        /// is BazyabiAvvalSal or BazsazyTanzimi, the document is temporary, or system is Client.
        /// relatedSanads lists other documents allowed to share the voucher, and id2 is used only
        /// in the permanent-voucher message.
        /// </summary>
        protected async Task<ReturnedSaveFuncInfo> CheckSanadValidationAsync(EnSystem system, bool isDeleteAction, int id2, string tranName, CancellationToken token, params Tuple<Document, Guid>[] relatedSanads)
        {
            var result = new ReturnedSaveFuncInfo();


            try
            {
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.Exe)
                    return result;
                var relatedSanadItems = relatedSanads?.ToList() ?? new List<Tuple<Document, Guid>>();
                // The document itself is added so that voucher lines belonging to it never count
                // as foreign. Null entries passed in the params array are dropped on the next
                // line.
                relatedSanadItems.Add(new Tuple<Document, Guid>(SanadType, Guid));
                relatedSanadItems = relatedSanadItems.Where(q => q != null).ToList();

                // temp or BazsazyTanzimi
                if (SanadType == Document.BazyabiAvvalSal || SanadType == Document.BazsazyTanzimi || GetIsTemp() || system == EnSystem.Client)
                    return result;


                SanadBusiness tanjiSanad = null;
                // For an edited or deleted document, the voucher under the stored copy's number is
                // loaded. If it is permanent (Daemi), an error is added, but checking goes on.
                if (ChangeStatus != EntityChangeSt.New)
                {
                    var oldItem = await GetOldItemAsync(system, token, tranName);
                    // A stored document that was temporary has no voucher to compare against,
                    // so the old voucher check is skipped for it.
                    if (oldItem != null && !oldItem.GetIsTemp())
                    {
                        var cs = ContextGuid;
                        var sanadNo = await oldItem.GetSanadNumberAsync(token, tranName);
                        tanjiSanad = await SanadBusiness.GetAsync(cs, sanadNo, token, tranName);
                        cs = null;
                        if (tanjiSanad != null)
                        {
                            if (tanjiSanad.SanadSt == SanadSt.Daemi)
                                result.AddError(system, $"{PacketParser.Utilities.GetDisplay(SanadType)}({id2}) به علت دائمی شدن سند غیر قابل ویرایش می باشد");
                        }
                    }
                }

                // Reuses the loaded voucher when the document still has the stored copy's number.
                // The date clash counts only when not deleting and is tagged "SanadNo". Example: a
                // voucher dated the 3rd holding a line from a document not in relatedSanadItems,
                // with this document dated the 4th, gives an error. If every line belongs to
                // related documents, no error is added.
                if (tanjiSanad != null && await tanjiSanad.GetSanadNoAsync(token, tranName) == await GetSanadNumberAsync(token, tranName))
                {
                    if (tanjiSanad.ListSanad_Det != null &&
                        tanjiSanad.ListSanad_Det.Any(p => !p.CheckIsContain(relatedSanadItems)) &&
                        tanjiSanad.DateM.Date != GetDate().Date && !isDeleteAction)
                    {
                        result.AddError(system,
                            $"تاریخ سند شماره ({await GetSanadNumberAsync(token, tranName)})\r\n" +
                            $". با برگه جاری قابل تجمیع نمی باشد\r\n" +
                            $"تاریخ سند تجمیعی جاری:{tanjiSanad.DateSh}\r\n" +
                            $"تاریخ {PacketParser.Utilities.GetDisplay(SanadType)}:{Calendar.MiladiToCalture(GetDate())}", "SanadNo");
                    }
                }
                else
                {
                    // Covers new documents, changed numbers, and stored copies that were temporary
                    // or missing. It looks up the voucher under the current number, and here a
                    // date clash is reported even on delete.
                    var cs = ContextGuid;
                    var sanadNo = await GetSanadNumberAsync(token, tranName);
                    var sanad = await SanadBusiness.GetAsync(cs, sanadNo, token, tranName);
                    cs = null;
                    if (sanad != null)
                    {
                        if (sanad.ListSanad_Det != null &&
                            sanad.ListSanad_Det.Any(p => !p.CheckIsContain(relatedSanadItems)) &&
                            sanad.DateM.Date != GetDate().Date)
                        {
                            result.AddError(system,
                                $"تاریخ سند شماره ({await GetSanadNumberAsync(token, tranName)})\r\n" +
                                $".با برگه جاری قابل تجمیع نمی باشد\r\n" +
                                $"تاریخ سند تجمیعی جدید:{sanad.DateSh}\r\n" +
                                $"تاریخ {PacketParser.Utilities.GetDisplay(SanadType)}:{Calendar.MiladiToCalture(GetDate())}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and stored in the result, so callers see the failure
                // through the returned object instead of a throw.
                Log.Error(e, "");
                result.AddReturnedValue(e);
            }

            return result;
        }

        #region FileAttachment
        /// <summary>
        /// Only queues the file through the helper into _addedFileList; saving is left to other
        /// code.
        /// </summary>
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.AddFileAsync(file, _addedFileList);
        }
        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.RemoveFileAsync(file, _removedFileList);
        }
        /// <summary>
        /// Both lists start empty and are exposed read-only, so files enter only through
        /// AddFileAsync and RemoveFileAsync.
        /// </summary>
        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
        public IReadOnlyCollection<FileInfoBusiness> AddedFiles => _addedFileList;
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();
        public IReadOnlyCollection<FileInfoBusiness> RemovedFiles => _removedFileList;
        /// <summary>
        /// Has no setter and no initializer, so it keeps its default value.
        /// </summary>
        public FileManagement_Parts Part { get; }


        #endregion

    }
}
