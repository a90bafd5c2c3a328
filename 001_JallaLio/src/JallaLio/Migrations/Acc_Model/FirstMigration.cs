/*
 * Reverses this migration by dropping 111 accounting tables, all in the "Dbo" schema, when Entity
 * Framework Core rolls it back. Down does not touch the database directly: each DropTable call
 * only appends a drop operation to the MigrationBuilder. The provider later turns that list into
 * DROP TABLE statements and runs them in call order, so the order of the calls below is the order
 * the database sees. Every row in these tables is lost, because nothing here copies data out
 * first.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class FirstMigration : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each call passes the schema explicitly; without it the provider would use a default
            // schema, which need not be "Dbo". The long first run of calls, down to Acc_Visit,
            // holds tables such as detail, log and link tables. They are dropped ahead of the
            // tables they pair with further down.
            migrationBuilder.DropTable(name: "Acc_AbadDet", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_AghsatAshkhas", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_AghsatShakhsi", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_BankCheque", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Barcode", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CallingLine", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CallingLog", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CashiersLog", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CheckSHPardakht", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ChequeBook", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ChequeMBargasht", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ChequeSHBargasht", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ChequeSHEbtal", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ChequeVosol", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ConnectedSanad_Det", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CusCard", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_DecimalUpdates", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_DepEnteghalDet", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_FareOrderCredit", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_FullTextWords", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_GardeshTafsil", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Gps", schema: "Dbo");

            // Fourteen Acc_Ix tables follow. The thirteen product ones are all dropped well before
            // Acc_Product, and the customer one before Acc_Customer. Any key from them to those
            // tables is therefore gone by the time the main table is dropped.
            migrationBuilder.DropTable(name: "Acc_IxCustomerAllFields", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductAllFields", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductCodeField", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductDescField", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductNameAndCodeField", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductNameField", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT1Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT2Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT3Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT4Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT5Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT6Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT7Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_IxProductT8Field", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Kardex", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Lottery", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_LotteryScores", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_MoeinTafsilLevelRelations", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Note", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_OrderAbad", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PardakhtBank", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PardakhtCheckM", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PardakhtCheckSh", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PardakhtCheckSHA2re", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PardakhtNaghd", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdAnbarGardaniDet", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdAnbarRelation", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdSelectedDetails", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdSerial", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdTechnical", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ProductAttributeRelation", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ProductGroup", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_RasGiriDet", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ReceptionChequeMA2re", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ReceptionHavale", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ReceptionNaghd", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ReportGeneratorDet", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Resid", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ResidStatus", schema: "Dbo");

            // Acc_SanadDet is dropped here, while Acc_Sanad waits until much later. A detail row
            // that still pointed at a header would block dropping the header table.
            migrationBuilder.DropTable(name: "Acc_SanadDet", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_SanadPrint", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_SandoghCheque", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ShortCut", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_SuggestedBank", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_TafsilNumbers", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_TafsilSelectedDetails", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Export", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Formula_Export", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Formula_Hazine", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Formula_Mavad", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Hazine", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Mavad", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Vam", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ViewCheckM", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ViewCheckSh", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Visit", schema: "Dbo");

            // From here the method reaches tables that earlier ones pair with. Acc_OrderDetail
            // precedes Acc_Order, Acc_DepEnteghalDet precedes Acc_DepEnteghal, and Acc_RasGiriDet
            // precedes Acc_RasGiri. If a foreign key runs from an earlier table to one of these,
            // moving the referenced table's drop above it makes the database reject that DROP
            // TABLE, and the rollback stops partway.
            migrationBuilder.DropTable(name: "Acc_OrderDetail", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_AghsatM_Group", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Customer", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_DepEnteghal", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_NoteGroup", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdAnbarGardani", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_PrdSelected", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ProductAttribute", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_RasGiri", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ReportGenerator", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Sanad", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ReceptionCheck", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_TafsilSelected", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Tolid_Formula", schema: "Dbo");

            // Acc_Decimal comes only after Acc_DecimalUpdates, which was dropped in the first run.
            migrationBuilder.DropTable(name: "Acc_Decimal", schema: "Dbo");

            // Acc_Order goes after both Acc_OrderDetail and Acc_OrderAbad, keeping order-related
            // tables ahead of the order table itself.
            migrationBuilder.DropTable(name: "Acc_Order", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_ProductVahed", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CustomerTitle", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_CustomerGroup", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Depot", schema: "Dbo");

            // Acc_Product is dropped after the product tables above it, such as Acc_Barcode,
            // Acc_Kardex, Acc_LastPrice, Acc_PrdSerial, Acc_ProductGroup and Acc_ProductVahed.
            // Moving it earlier would put it ahead of tables that carry its name.
            migrationBuilder.DropTable(name: "Acc_Product", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Pardakht", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Reception", schema: "Dbo");

            // Acc_Moein follows Acc_MoeinTafsilLevelRelations and precedes Acc_Kol, so this
            // stretch runs from the most specific account tables to the broadest.
            migrationBuilder.DropTable(name: "Acc_Moein", schema: "Dbo");

            // Acc_Tafsil goes after Acc_TafsilNumbers, Acc_TafsilSelectedDetails,
            // Acc_TafsilSelected and Acc_GardeshTafsil. It goes before Acc_TafsilGroup, matching
            // the same narrow-before-broad order.
            migrationBuilder.DropTable(name: "Acc_Tafsil", schema: "Dbo");

            // Acc_Cashier is dropped only after Acc_CashiersLog, which went early in the first
            // run.
            migrationBuilder.DropTable(name: "Acc_Cashier", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_Kol", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_TafsilGroup", schema: "Dbo");

            // Acc_UserAcc is among the last few drops, after every other table in the list except
            // the two Hesab tables.
            migrationBuilder.DropTable(name: "Acc_UserAcc", schema: "Dbo");

            migrationBuilder.DropTable(name: "Acc_HesabGroup", schema: "Dbo");

            // Acc_HesabGroup and Acc_HesabType close the method. When a new table has to be
            // dropped here, place its call above any table it references and below any table that
            // references it, so each DROP TABLE finds no remaining dependents.
            migrationBuilder.DropTable(name: "Acc_HesabType", schema: "Dbo");
        }
    }
}
