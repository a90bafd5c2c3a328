/*
 * Fills the placeholders of an `AndroidPrintStyle` template with an order's data by rewriting
 * `style.Html` in place. The two image variants find one repeating row block in the template,
 * wrapped in `<ROW>` or `<RECEPTIONROW>` tags. They strip the tags to get a per-row template, fill
 * one copy per order line or payment entry, join the copies with newlines and put the result where
 * the tagged block was. The text variant instead uses the whole `Html` as the template for each
 * line and replaces `Html` with the joined copies. Each method logs any exception and rethrows it.
 */
using EntityCache.Business.Core;
using EntityCache.Entities;
using Ninject;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        #region Print
        /// <summary>
        /// Expands the `&lt;ROW&gt;` block once per entry of `ListKala`, so a template showing one
        /// row prints every line of the order. With two lines, for example, the output is row 1 +
        /// "\n" + row 2, and this replaces the whole tagged span, tags included. The `system`
        /// argument only chooses how each line's product info is loaded.
        /// </summary>
        private async Task SetParameters_AghlamImageAsync(AndroidPrintStyle style, CancellationToken token = default, EnSystem system = EnSystem.Accounting)
        {
            using JaegerMonitor monitor = new JaegerMonitor($"{nameof(SetParameters_AghlamImageAsync)}");
            // On any failure the exception is logged under this method's name and rethrown
            // unchanged, so callers still see it and `style.Html` is left as it was before the
            // call.
            try
            {
                string aghlam = "";
                // The greedy `*` means that if the template holds several `<ROW>` blocks, the
                // match runs from the first opening tag to the last closing tag. The character
                // class admits box-drawing characters, Persian and ASCII letters, digits, some
                // punctuation, CR/LF and spaces, so a row that uses any other character does not
                // match.
                ClsRegex rg = new ClsRegex(style.Html, "<ROW>[░▒▓│┤╡╢╖╕╣║╗╝╜╛┐└┴┬├─┼╞╟╚╔╩╦╠═╬╧╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀:=\"a-zA-Z|;,*0-9-></ضصثقفغعهخحجچپشسیبلاتنمکگظطزرذدئوژءآ\r\n ]*</ROW>");
                // Only the tagged span is replaced later, so the filled rows need the template
                // without its tags or they would print as literal text.
                string aghlamTemplate = rg.SuccessfullMatch.Replace("<ROW>", "").Replace("</ROW>", "");
                string aghlamTemplateWithRow = rg.SuccessfullMatch;
                // Row counter printed as Radif, starting at 1 and stepped once per line.
                short i = 1;
                CultureInfo faCulture = CultureInfo.CreateSpecificCulture("fa-IR");
                // With no lines, `aghlam` stays empty and the tagged block is replaced with
                // nothing, which drops the row area from the output.
                if (ListKala != null && ListKala.Count > 0)
                {
                    foreach (var item in ListKala)
                    {
                        // Product details are loaded again for each line, so every line costs its
                        // own awaited lookup.
                        var prd = await item.GetPrdInfoAsync(system, token);

                        string temp = aghlamTemplate;
                        temp = ParameterReplacement.SetParameter_StringImage("RowDesc", item.RowDescriptionForPrint, temp);
                        var techs = await prd.GetPrdTechnicalListAsync(token);

                        // `SingleOrDefault` throws if a product has two technical entries of the
                        // same type. That exception ends in the catch below and aborts the whole
                        // print. A missing type or a null list gives an empty string.
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI1", techs?.SingleOrDefault(q => q.TechnicalType == 1)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI2", techs?.SingleOrDefault(q => q.TechnicalType == 2)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI3", techs?.SingleOrDefault(q => q.TechnicalType == 3)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI4", techs?.SingleOrDefault(q => q.TechnicalType == 4)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI5", techs?.SingleOrDefault(q => q.TechnicalType == 5)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI6", techs?.SingleOrDefault(q => q.TechnicalType == 6)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI7", techs?.SingleOrDefault(q => q.TechnicalType == 7)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringImage("RowTechI8", techs?.SingleOrDefault(q => q.TechnicalType == 8)?.Name ?? "", temp);

                        temp = ParameterReplacement.SetParameter_StringImage("Radif", i.ToString(), temp);
                        temp = ParameterReplacement.SetParameter_StringImage("PRDCode", prd.IdProduct, temp);
                        temp = ParameterReplacement.SetParameter_StringImage("PRDName", prd.Name, temp);
                        // When a line has no discount percent, this row's `RowDiscountPercent`
                        // placeholder is left unreplaced here. When it has one, the image shows
                        // the percent and the amount on two lines, for example "10%<br/>" followed
                        // by the discount string.
                        if (!string.IsNullOrEmpty(item.DiscountPercentString))
                        {
                            temp = ParameterReplacement.SetParameter_StringImage("RowDiscountPercent",
                                item.DiscountPercentString + "%<br/>" + item.DiscountString, temp);
                        }

                        // QT2 gets the second-unit quantity with its unit name only when the line
                        // has both a `VGuid` and a `V2Qt` value. Otherwise it is cleared, so the
                        // placeholder never shows.
                        if (item.VGuid != Guid.Empty)
                        {
                            temp = ParameterReplacement.SetParameter_StringImage("QT", item.QuantityString, temp);
                            if (item.V2Qt.HasValue)
                            {
                                temp = ParameterReplacement.SetParameter_StringImage("QT2", item.V2QtString + item.Unit2,
                                    temp);
                            }
                            else
                            {
                                temp = ParameterReplacement.SetParameter_StringImage("QT2", string.Empty,
                                    temp);
                            }
                        }
                        else
                        {
                            temp = ParameterReplacement.SetParameter_StringImage("QT", item.QuantityString, temp);
                            temp = ParameterReplacement.SetParameter_StringImage("QT2", string.Empty, temp);
                        }
                        temp = ParameterReplacement.SetParameter_StringImage("QtForDisplay", item.QuantityForPrint,
                            temp);
                        temp = ParameterReplacement.SetParameter_StringImage("QtWithVahed", item.QtWithVahedPrint(), temp);
                        // Money fields go through the decimal setter, which takes the raw value
                        // rather than a string formatted here.
                        temp = ParameterReplacement.SetParameter_DecimalImage("UnitPrice", item.Price, temp);
                        temp = ParameterReplacement.SetParameter_DecimalImage("RowDiscount", item.Discount, temp);
                        temp = ParameterReplacement.SetParameter_DecimalImage("RowSum", item.RowSum, temp);
                        temp = ParameterReplacement.SetParameter_StringImage("VahedName", item.ProductVahed, temp);
                        temp = ParameterReplacement.SetParameter_StringImage("VahedName2", item.Unit2, temp);
                        // The product's `V2Qt` is formatted with "N0" in fa-IR, so it is rounded
                        // to a whole number and shown with grouping.
                        temp = ParameterReplacement.SetParameter_StringImage("V2QT", prd.V2Qt.ToString("N0", faCulture),
                            temp);
                        // The newline is put only between rows. A row that comes out blank or
                        // whitespace-only is overwritten by the next row rather than kept.
                        if (string.IsNullOrWhiteSpace(aghlam))
                            aghlam = temp;
                        else
                            aghlam = aghlam + "\n" + temp;
                        i = (short)(i + 1);

                    }
                }
                // When the matched block is empty there is nothing to replace, so `Html` is kept
                // as it was.
                if (!string.IsNullOrEmpty(aghlamTemplateWithRow))
                    style.Html = style.Html.Replace(aghlamTemplateWithRow, aghlam);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "SetParameters_AghlamImage");
                throw;
            }
        }
        /// <summary>
        /// Builds the printer text by repeating the entire `style.Html` once per order line and
        /// then joining the filled copies with newlines. The `&lt;ROW&gt;` match is still computed
        /// with a lazy `*?`, which stops at the first closing tag, but the output does not depend
        /// on it.
        /// </summary>
        private async Task SetParameters_AghlamTextAsync(AndroidPrintStyle style, CancellationToken token = default, EnSystem system = EnSystem.Accounting)
        {
            using JaegerMonitor monitor = new JaegerMonitor($"{nameof(SetParameters_AghlamTextAsync)}");
            try
            {
                string aghlam = "";
                ClsRegex rg = new ClsRegex(style.Html, "<ROW>[░▒▓│┤╡╢╖╕╣║╗╝╜╛┐└┴┬├─┼╞╟╚╔╩╦╠═╬╧╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀:=\"a-zA-Z|,*0-9-></ضصثقفغعهخحجچپشسیبلاتنمکگظطزرذدئوژءآ\r\n ]*?</ROW>");
                string aghlamTemplate = rg.SuccessfullMatch.Replace("<ROW>", "").Replace("</ROW>", "");
                string aghlamTemplateWithRow = rg.SuccessfullMatch;
                short i = 1;
                CultureInfo faCulture = CultureInfo.CreateSpecificCulture("fa-IR");
                if (ListKala != null && ListKala.Count > 0)
                {
                    foreach (var item in ListKala)
                    {
                        var prd = await item.GetPrdInfoAsync(system, token);
                        string temp = style.Html;
                        // On the last line, which is the one where `i` equals the item count, the
                        // box-drawing joints are swapped for bottom-edge characters (┼→┴, ├→└,
                        // ┤→┘), so the table closes. For three lines, copies 1 and 2 keep the
                        // middle joints and copy 3 gets the bottom ones.
                        if (i == ListKala.Count)
                        {
                            temp = temp.Replace("┼", "┴").Replace("├", "└").Replace("┤", "┘");
                        }
                        temp = ParameterReplacement.SetParameter_StringText("RowDesc", item.RowDescriptionForPrint, temp);
                        // `CollectItems` is the total quantity of all lines, formatted with "N0"
                        // in the current culture rather than fa-IR. It is recomputed for every row
                        // but gives the same value each time.
                        temp = ParameterReplacement.SetParameter_StringText("CollectItems", ListKala.Sum(s => s.Quantity).ToString("N0"), temp);
                        var techs = await prd.GetPrdTechnicalListAsync(token);

                        temp = ParameterReplacement.SetParameter_StringText("RowTechI1", techs?.SingleOrDefault(q => q.TechnicalType == 1)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI2", techs?.SingleOrDefault(q => q.TechnicalType == 2)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI3", techs?.SingleOrDefault(q => q.TechnicalType == 3)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI4", techs?.SingleOrDefault(q => q.TechnicalType == 4)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI5", techs?.SingleOrDefault(q => q.TechnicalType == 5)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI6", techs?.SingleOrDefault(q => q.TechnicalType == 6)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI7", techs?.SingleOrDefault(q => q.TechnicalType == 7)?.Name ?? "", temp);
                        temp = ParameterReplacement.SetParameter_StringText("RowTechI8", techs?.SingleOrDefault(q => q.TechnicalType == 8)?.Name ?? "", temp);

                        temp = ParameterReplacement.SetParameter_StringText("Radif", i.ToString(), temp);
                        temp = ParameterReplacement.SetParameter_StringText("PRDCode", prd.IdProduct, temp);
                        temp = ParameterReplacement.SetParameter_StringText("PRDName", prd.Name, temp);
                        temp = ParameterReplacement.SetParameter_StringText("QT", item.QuantityString, temp);
                        // Unlike the image path, QT2 is never blank here. When a line has no
                        // second unit, QT2 falls back to the main quantity formatted in fa-IR.
                        if (item.VGuid != Guid.Empty && item.V2Qt.HasValue)
                        {
                            temp = ParameterReplacement.SetParameter_StringText("QT2", item.V2Qt.Value.ToString("N0", faCulture),
                                temp);
                        }
                        else
                        {
                            temp = ParameterReplacement.SetParameter_StringText("QT2", item.Quantity.ToString("N0", faCulture),
                                temp);
                        }
                        temp = ParameterReplacement.SetParameter_StringText("QtForDisplay", item.QuantityForPrint,
                            temp);
                        temp = ParameterReplacement.SetParameter_DecimalText("UnitPrice", item.Price, temp);
                        temp = ParameterReplacement.SetParameter_DecimalText("RowDiscount", item.Discount, temp);
                        // The text layout always prints a zero discount percent, whatever the line
                        // holds.
                        temp = ParameterReplacement.SetParameter_DecimalText("RowDiscountPercent", decimal.Zero, temp);
                        temp = ParameterReplacement.SetParameter_DecimalText("RowSum", item.RowSum, temp);
                        temp = ParameterReplacement.SetParameter_StringText("VahedName", item.ProductVahed, temp);
                        temp = ParameterReplacement.SetParameter_StringText("VahedName2", item.Unit2, temp);
                        temp = ParameterReplacement.SetParameter_StringText("V2QT", prd.V2Qt.ToString("N0", faCulture),
                            temp);
                        if (string.IsNullOrWhiteSpace(aghlam))
                            aghlam = temp;
                        else
                            aghlam = aghlam + "\n" + temp;
                        i = (short)(i + 1);

                    }
                }
                // With no lines `aghlam` is empty and `Html` keeps its unfilled template.
                // Otherwise the template is fully replaced by the joined copies.
                if (!string.IsNullOrEmpty(aghlam))
                    style.Html = aghlam;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "SetParameters_AghlamText");
                throw;
            }
        }

        /// <summary>
        /// Expands the `&lt;RECEPTIONROW&gt;` block with the payments of the reception linked to
        /// this order. Each check, then each bank entry, then each cash entry gets one filled row
        /// holding its description and amount.
        /// </summary>
        private async Task SetParameters_ReceptionImageAsync(AndroidPrintStyle style, CancellationToken token = default)
        {
            using JaegerMonitor monitor = new JaegerMonitor($"{nameof(SetParameters_ReceptionImageAsync)}");
            try
            {
                string aghlam = "";
                ClsRegex rg = new ClsRegex(style.Html, "<RECEPTIONROW>[░▒▓│┤╡╢╖╕╣║╗╝╜╛┐└┴┬├─┼╞╟╚╔╩╦╠═╬╧╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀:=\";a-zA-Z|,*0-9-></ضصثقفغعهخحجچپشسیبلاتنمکگظطزرذدئوژءآ\r\n ]*</RECEPTIONROW>");
                string aghlamTemplate = rg.SuccessfullMatch.Replace("<RECEPTIONROW>", "").Replace("</RECEPTIONROW>", "");
                string aghlamTemplateWithRow = rg.SuccessfullMatch;
                // Without a `ReceptionGuid`, `reception` stays null, no rows are produced and the
                // tagged block is replaced by an empty string.
                ReceptionBusiness reception = null;
                if (ReceptionGuid is not null)
                {
                    // The reception is always loaded as the `PosAndroid` system and given this
                    // order instance as an argument.
                    reception = await ReceptionBusiness.GetAsync(ContextGuid,
                    ReceptionGuid.Value, EnSystem.PosAndroid,
                            this, false, token);
                }

                var faCulture = CultureInfo.CreateSpecificCulture("fa-IR");
                {
                    // If the three counts add up to zero the lists are not read, which leads to
                    // the same empty block as having no reception.
                    if (reception != null && reception.CountCheck + reception.CountBank + reception.CountNaghd > 0)
                    {
                        foreach (var item in reception.ListCheck)
                        {
                            string temp = aghlamTemplate;
                            temp = ParameterReplacement.SetParameter_StringImage("Description", item.Description, temp);
                            // Creating the fa-IR culture again here formats the price the same way
                            // as the shared `faCulture` used in the other loops.
                            temp = ParameterReplacement.SetParameter_StringImage("Price", item.Price.ToString("N0", CultureInfo.CreateSpecificCulture("fa-IR").NumberFormat), temp);
                            if (string.IsNullOrWhiteSpace(aghlam))
                                aghlam = temp;
                            else
                                aghlam = aghlam + "\n" + temp;
                        }
                        foreach (var item in reception.ListBank)
                        {
                            string temp = aghlamTemplate;
                            temp = ParameterReplacement.SetParameter_StringImage("Description", item.Description, temp);
                            temp = ParameterReplacement.SetParameter_StringImage("Price", item.Price.ToString("N0", faCulture.NumberFormat), temp);
                            if (string.IsNullOrWhiteSpace(aghlam))
                                aghlam = temp;
                            else
                                aghlam = aghlam + "\n" + temp;
                        }
                        foreach (var item in reception.ListNaghd)
                        {
                            string temp = aghlamTemplate;
                            temp = ParameterReplacement.SetParameter_StringImage("Description", item.Description, temp);
                            temp = ParameterReplacement.SetParameter_StringImage("Price", item.Price.ToString("N0", faCulture.NumberFormat), temp);
                            if (string.IsNullOrWhiteSpace(aghlam))
                                aghlam = temp;
                            else
                                aghlam = aghlam + "\n" + temp;
                        }

                    }
                }
                // As in the item image, an empty match leaves `Html` untouched. Otherwise the
                // whole tagged span, tags included, becomes the joined payment rows.
                if (!string.IsNullOrEmpty(aghlamTemplateWithRow))
                    style.Html = style.Html.Replace(aghlamTemplateWithRow, aghlam);
            }
            catch (Exception ex)
            {
                // The log message does not carry this method's name, so search for this text when
                // tracing a failure in reception printing.
                Log.Error(ex, "SetParameters_Aghlam/data:");
                throw;
            }
        }
        #endregion
    }
}
