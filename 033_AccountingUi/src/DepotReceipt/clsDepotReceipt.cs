/*
 * Links depot receipt or Havale detail items to rows of the Sanad held by this instance, and
 * returns one attachment per item pairing the item Guid, a document kind and a Sanad_Det Guid. The
 * constructor stores the context Guid and the Sanad, which GenerateSanadAsync then reads and
 * changes in place. If the chosen row already carries a Debit or Credit amount, exactly one item
 * may be chosen and only that row is described. Otherwise the lowest-Ordinal item fills the chosen
 * row, if there is one, and every other item gets a new row appended to the Sanad. Problems come
 * back as errors in the result rather than as exceptions.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Models.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace AccountingUi.DepotReceipt
{
    public class clsDepotReceipt
    {
        #region ctor And FildAndPropery
        /// <summary>
        /// Passed to GetSanadNoAsync and to each new Sanad_DetBusiness constructor.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Changed in place: existing rows get new RowDesc or Qt values, and new rows are appended
        /// to it.
        /// </summary>
        public SanadBusiness Sanad { get; private set; }

        public clsDepotReceipt(string contextGuid, SanadBusiness sanad)
        {
            ContextGuid = contextGuid;
            Sanad = sanad;
        }

        #endregion

        /// <summary>
        /// A Guid.Empty selectedSanadDetailGuid means no row was chosen, so every item gets a new
        /// row. The result's value lists the attachments made so far, even when an error is
        /// recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<SanadAttchmentModel>>> GenerateSanadAsync(List<DepotReceiptDetailBusiness> selectedItemList, System.Guid selectedSanadDetailGuid, EnDepotReceiptType type, EnSystem system)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<SanadAttchmentModel>>();
            result.value = new List<SanadAttchmentModel>();
            try
            {
                // A null or empty list, or no Sanad, gives an empty value with no error.
                if (selectedItemList?.Any() != true || Sanad == null)
                    return result;

                Sanad_DetBusiness selectedSanadDetail = null;
                if (selectedSanadDetailGuid != System.Guid.Empty)
                {
                    // A Guid that matches no row returns an empty result without an error. Two
                    // rows with the same Guid make SingleOrDefault throw, which the catch below
                    // records.
                    selectedSanadDetail = Sanad?.ListSanad_Det?.SingleOrDefault(q => q.Guid == selectedSanadDetailGuid);
                    if (selectedSanadDetail == null)
                        return result;
                }

                var asType = type == EnDepotReceiptType.Havale ? PacketParser.Entities.Document.حواله_انبار : PacketParser.Entities.Document.رسید_انبار;

                // Taken only when a row was chosen and it already has an amount. With no chosen
                // row, both sides fall back to 0 and the zero-amount path below runs.
                if (((selectedSanadDetail?.Debit ?? 0) != 0 || (selectedSanadDetail?.Credit ?? 0) != 0))
                {
                    // One row with an amount can describe only one item, so a second selected item
                    // is reported as an error and nothing is attached.
                    if (selectedItemList.Count > 1)
                    {
                        await result.AddErrorAsync(PacketParser.Utilities.GetTranslate("با توجه به مشخص نمودن مبلغ سطر سند، فقط باید یک ردیف از") + "  " + PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(type)) + " " + PacketParser.Utilities.GetTranslate("انتخاب شود"));
                    }
                    else if ((selectedItemList.Single()?.ReferenceGuid ?? System.Guid.Empty) != System.Guid.Empty)
                    {
                        // A non-empty ReferenceGuid means the item is already tied to a sanad row.
                        // Its number is fetched only to name it in the error.
                        var sanadNo = await EntityCache.Business.Accounting.ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid, selectedItemList.Single()?.ReferenceGuid ?? System.Guid.Empty);
                        await result.AddErrorAsync(PacketParser.Utilities.GetTranslate("کالای") + " " + PacketParser.Utilities.GetTranslate(selectedItemList.Single().ProductName ?? "") + " " + PacketParser.Utilities.GetTranslate("سابقا در سند ") + " " + PacketParser.Utilities.GetTranslate($"{sanadNo}") + " " + PacketParser.Utilities.GetTranslate(" ریالی شده و امکان ریالی شدن مجدد را ندارد"));
                    }
                    else if (selectedSanadDetail != null)
                    {
                        switch (type)
                        {
                            case EnDepotReceiptType.Receipt:
                                {
                                    // Only RowDesc is written here; Qt on the row keeps its
                                    // existing value, unlike the zero-amount path below.
                                    selectedSanadDetail.RowDesc = $"{PacketParser.Utilities.GetTranslate("بابت رسید انبار کالای")} {PacketParser.Utilities.GetTranslate(selectedItemList.Single().ProductName ?? "")}({PacketParser.Utilities.GetTranslate(selectedItemList.Single().QuantityString ?? "")}{PacketParser.Utilities.GetTranslate(selectedItemList.Single().ProductVahed ?? "")})";
                                    break;
                                }
                            case EnDepotReceiptType.Havale:
                                {
                                    selectedSanadDetail.RowDesc = $"{PacketParser.Utilities.GetTranslate("بابت حواله انبار کالای")} {PacketParser.Utilities.GetTranslate(selectedItemList.Single().ProductName ?? "")} ({PacketParser.Utilities.GetTranslate(selectedItemList.Single().QuantityString ?? "")}{PacketParser.Utilities.GetTranslate(" " + selectedItemList.Single().ProductVahed)})";
                                    break;
                                }
                            default:
                                // Thrown inside the try, so it reaches the caller as a recorded
                                // error in the result, not as an exception.
                                throw new System.ArgumentOutOfRangeException(nameof(type));
                        }
                        result.value.Add(new SanadAttchmentModel() { AsGuid = selectedItemList.Single().Guid, AsType = asType, SanadDetailGuid = selectedSanadDetail.Guid });
                    }

                    // Returns whichever branch ran, so this path never appends new rows.
                    return result;
                }

                // The item with the lowest Ordinal is the one placed on the chosen row. OrderBy is
                // stable, so tied ordinals keep list order. For example, with ordinals 2, 1 and 3
                // the Ordinal-1 item fills the chosen row, and the other two get new rows in list
                // order.
                var del = selectedItemList.OrderBy(q => q.Ordinal).FirstOrDefault();
                // Checks every item before any row is changed. One already linked item rejects the
                // whole batch, so nothing is half attached.
                var linked = selectedItemList.OrderBy(q => q.Ordinal).FirstOrDefault(q => (q?.ReferenceGuid ?? System.Guid.Empty) != System.Guid.Empty);

                if (linked != null)
                {
                    var sanadNo = await EntityCache.Business.Accounting.ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid, linked.ReferenceGuid ?? System.Guid.Empty);
                    await result.AddErrorAsync(PacketParser.Utilities.GetTranslate("کالای") + " " + PacketParser.Utilities.GetTranslate(linked.ProductName ?? "") + " " + PacketParser.Utilities.GetTranslate("سابقا در سند") + " " + PacketParser.Utilities.GetTranslate($"{sanadNo}") + " " + PacketParser.Utilities.GetTranslate("ریالی شده و امکان ریالی شدن مجدد را ندارد"));
                    return result;
                }
                else if (selectedSanadDetail != null)
                {
                    // Both the quantity and the description of the chosen row are overwritten with
                    // the first item's data.
                    selectedSanadDetail.Qt = del.Quantity;
                    switch (type)
                    {
                        case EnDepotReceiptType.Receipt:
                            {
                                selectedSanadDetail.RowDesc = $"{PacketParser.Utilities.GetTranslate("بابت رسید انبار کالای")} {PacketParser.Utilities.GetTranslate(del.ProductName ?? "")}({PacketParser.Utilities.GetTranslate(del.QuantityString ?? "")} {PacketParser.Utilities.GetTranslate(del.ProductVahed ?? "")})";
                                break;
                            }
                        case EnDepotReceiptType.Havale:
                            {
                                selectedSanadDetail.RowDesc = $"{PacketParser.Utilities.GetTranslate("بابت حواله انبار کالای")} {PacketParser.Utilities.GetTranslate(del.ProductName ?? "")}({del.QuantityString}{PacketParser.Utilities.GetTranslate(del.ProductVahed ?? "")})";
                                break;
                            }
                        default:
                            throw new System.ArgumentOutOfRangeException(nameof(type));
                    }
                    result.value.Add(new SanadAttchmentModel() { AsGuid = del.Guid, AsType = asType, SanadDetailGuid = selectedSanadDetail.Guid });
                }

                // Runs whether or not a row was chosen, and covers every item not attached above.
                foreach (var item in selectedItemList)
                {
                    // Skips the item already placed on the chosen row. Without this, that item
                    // would also get a new row and a second attachment.
                    if (result.value?.SingleOrDefault(q => q.AsGuid == item.Guid) != null)
                        continue;

                    if ((item?.ReferenceGuid ?? System.Guid.Empty) != System.Guid.Empty)
                    {
                        var sanadNo = await EntityCache.Business.Accounting.ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid, item?.ReferenceGuid ?? System.Guid.Empty);
                        await result.AddErrorAsync(PacketParser.Utilities.GetTranslate("کالای") + " " + PacketParser.Utilities.GetTranslate(item.ProductName ?? "") + PacketParser.Utilities.GetTranslate("سابقا در سند") + " " + PacketParser.Utilities.GetTranslate($"{sanadNo}") + " " + PacketParser.Utilities.GetTranslate("ریالی شده و امکان ریالی شدن مجدد را ندارد"));
                        return result;
                    }
                    else
                    {
                        // Each new row is built with the Sanad's Guid as its master and an ordinal
                        // from Sanad.NextOrdinal(), and it takes the item's Quantity.
                        var sanadDetail = new Sanad_DetBusiness(ContextGuid, system, Sanad.Guid, PacketParser.Entities.Document.select, Sanad.NextOrdinal())
                        {
                            Guid = System.Guid.NewGuid(),
                            DateM = System.DateTime.Now,
                            MasterGuid = Sanad.Guid,
                            MasterSanadItem = Sanad,
                            Modified = System.DateTime.Now,
                            Qt = item.Quantity,
                        };
                        switch (type)
                        {
                            case EnDepotReceiptType.Receipt:
                                {
                                    sanadDetail.RowDesc = $"{PacketParser.Utilities.GetTranslate("بابت رسید انبار کالای")} {PacketParser.Utilities.GetTranslate(item.ProductName ?? "")}({PacketParser.Utilities.GetTranslate(item.QuantityString ?? "")}{PacketParser.Utilities.GetTranslate(item.ProductVahed ?? "")})";
                                    break;
                                }
                            case EnDepotReceiptType.Havale:
                                {
                                    sanadDetail.RowDesc = $"{PacketParser.Utilities.GetTranslate("بابت حواله انبار کالای")} {PacketParser.Utilities.GetTranslate(item.ProductName ?? "")}({PacketParser.Utilities.GetTranslate(item.QuantityString ?? "")}{PacketParser.Utilities.GetTranslate(item.ProductVahed ?? "")})";
                                    break;
                                }
                            default:
                                throw new System.ArgumentOutOfRangeException(nameof(type));
                        }
                        // The row is added to the Sanad before the next item's row is built.
                        await Sanad.AddToListSanadAsync(sanadDetail, system);

                        result.value.Add(new SanadAttchmentModel() { AsGuid = item.Guid, AsType = asType, SanadDetailGuid = sanadDetail.Guid });
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Rows already appended to the Sanad and attachments already in value are kept;
                // the exception is only logged and stored in the result.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                result.AddReturnedValue(ex);
            }
            return result;
        }
    }
}
