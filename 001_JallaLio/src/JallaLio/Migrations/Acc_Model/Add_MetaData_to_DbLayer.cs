/*
 * Extends the accounting database schema as an Entity Framework Core migration: Up adds a nullable
 * text column named MetaData to 48 tables in the Dbo schema and relaxes
 * Acc_PrdAnbarGardaniDet.RealAmount from required to optional. Down undoes this. It drops the same
 * 48 columns in the same table order and then makes RealAmount required again. Each step is
 * independent of the others, so the ordering is grouping only: no step creates or removes a key,
 * index or foreign key that a later step relies on. The class is partial, so the model snapshot
 * that EF Core keeps with it lives in the other half of the declaration.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230109121616_Add_MetaData_to_DbLayer")]
    public partial class Add_MetaData_to_DbLayer : Migration
    {
        /// <summary>
        /// Runs when the database is moved forward past this migration. Adding a column to a table
        /// with existing rows succeeds without a default only because every new MetaData column is
        /// nullable. Existing rows read back as null for MetaData until the application writes a
        /// value.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No column type is given, so the database provider chooses the store type from its
            // default mapping for a CLR string. The schema is spelled "Dbo" here and in every call
            // below. On a case-sensitive collation that is a different schema from "dbo", so new
            // calls must copy this exact spelling.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Visit",
                nullable: true);

            // Tables are targeted by name only. Whatever Acc_ViewSanadDetailCover is in the model,
            // the call succeeds only if the database holds a table of that name in Dbo at
            // migration time.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: true);

            // Detail tables such as Acc_TozieListDetails are altered before their parent
            // Acc_TozieList. Adding a nullable column touches no key, so reversing this order
            // would change nothing.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TozieListDetails",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TozieList",
                nullable: true);

            // The same column name is reused on every table, so each entity mapped to these tables
            // can expose one shared MetaData property. Renaming it here would require the matching
            // rename in the model and in Down.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TolidSummary",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Mavad",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: true);

            // The Acc_Tolid_Formula_* tables and Acc_Tolid_Formula each get their own independent
            // MetaData column. Nothing links or copies the values between these tables.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula_Mavad",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula_Hazine",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula_Export",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Export",
                nullable: true);

            // If this call fails partway, whether the earlier additions remain depends on whether
            // the provider wraps the migration in a transaction. A rerun would then meet columns
            // that already exist.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TafsilSelectedDetails",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TafsilSelected",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TafsilGroup",
                nullable: true);

            // Any table added to this list needs a matching DropColumn in Down. Otherwise rolling
            // back leaves a stray MetaData column that the earlier model snapshot does not know
            // about.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Resid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: true);

            // Acc_PrdSelectedDetails and Acc_PrdSelected follow the same detail-then-parent order
            // as the other table pairs. Since no constraint is involved, the order has no effect
            // on whether the calls succeed.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSelectedDetails",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSelected",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdGroupSelectedDetails",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdGroupSelected",
                nullable: true);

            // This is the last MetaData addition before the RealAmount change. The alteration and
            // the following addition act on different columns, so either could come first.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdAnbarRelation",
                nullable: true);

            // Only nullability changes. The store type stays decimal(18, 3), which keeps at most
            // 15 digits before the point and 3 after, so a value like 123456.789 is stored
            // unchanged. oldNullable is omitted, so EF Core treats the previous column as NOT
            // NULL, and that is the state Down restores.
            migrationBuilder.AlterColumn<decimal>(
                name: "RealAmount",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardaniDet",
                type: "decimal(18, 3)",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)");

            // Acc_PrdAnbarGardaniDet receives both changes in this migration: RealAmount becomes
            // optional and MetaData is added, each as its own statement.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardaniDet",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_OrderAbad",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_NoteGroup",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Note",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: true);

            // Acc_Kardex gets the same nullable MetaData column. No index is created on any
            // MetaData column, so queries that filter by it scan the table.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Kardex",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_HesabGroup",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Depot",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_DepEnteghalDet",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: true);

            // The two cheque-operation tables, Acc_ChequeShOperation and Acc_ChequeMOperation, are
            // handled by separate calls with identical shape. The same holds for their
            // Acc_ViewCheck* counterparts above.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ChequeBook",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_CallingLog",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_CallingLine",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Barcode",
                nullable: true);

            // Acc_AghsatM_Group closes the Up list, which runs in descending alphabetical order by
            // table name. Down keeps that order, which makes it easy to compare the two lists line
            // by line.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: true);
        }

        /// <summary>
        /// Runs when the database is rolled back to the migration before this one. Every drop
        /// permanently discards whatever the application stored in MetaData since Up ran. Nothing
        /// here copies the values elsewhere first.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each DropColumn mirrors one AddColumn in Up, with the same name, schema and table.
            // Dropping a column that Up never created, or one already removed by hand, makes the
            // rollback fail at that step.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Visit");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TozieListDetails");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TozieList");

            // Dropping a column that holds data may be refused by some providers or by an index or
            // constraint added outside this migration. Because Up created none, nothing here
            // removes such objects first.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TolidSummary");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Mavad");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula_Mavad");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula_Hazine");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula_Export");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Formula");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid_Export");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Tolid");

            // Acc_TafsilSelectedDetails and Acc_TafsilSelected lose MetaData independently. As in
            // Up, the detail-before-parent order carries no dependency.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TafsilSelectedDetails");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TafsilSelected");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_TafsilGroup");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Resid");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ProductAttribute");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSelectedDetails");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdSelected");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdGroupSelectedDetails");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdGroupSelected");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdAnbarRelation");

            // The MetaData column on Acc_PrdAnbarGardaniDet is dropped here, well before
            // RealAmount is tightened at the end. The two changes touch different columns, so
            // their relative order does not matter.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardaniDet");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_OrderAbad");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_NoteGroup");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Note");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Kardex");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_HesabGroup");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_DepEnteghalDet");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            // The cheque-operation drops mirror the additions in Up, in the same position in the
            // list.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ChequeBook");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_CallingLog");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_CallingLine");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_Barcode");

            // Last of the drops. After this call, no table named in Up still has a MetaData column
            // from this migration.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            // Restoring NOT NULL succeeds only when no row of Acc_PrdAnbarGardaniDet holds null in
            // RealAmount. Rows saved without a value after Up ran must be given one before rolling
            // back. oldNullable: true records the relaxed state set by Up so that EF Core emits
            // the tightening change.
            migrationBuilder.AlterColumn<decimal>(
                name: "RealAmount",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardaniDet",
                type: "decimal(18, 3)",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true);
        }
    }
}
