/*
 * Migrates the database behind Acc_ModelContext by adding a nullable string MetaData column to a
 * long set of tables in the Dbo schema, and by letting RealAmount in Acc_PrdAnbarGardaniDet hold
 * nulls. Entity Framework Core calls Up when the database is updated past this migration and Down
 * when it is rolled back before it. The two methods share no state and act only through the
 * MigrationBuilder they are given, which collects operations that are turned into SQL afterwards.
 * Down drops the columns table by table in the same order as Up and then makes RealAmount required
 * again, so Up followed by Down restores the earlier schema, though any MetaData values written in
 * between are lost.
 */
namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// The DbContext attribute ties this migration to Acc_ModelContext. The Migration attribute
    /// supplies the id that EF Core sorts migrations by and records in the migrations history table
    /// once Up has run.
    /// </summary>
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20230109121616_Add_MetaData_to_DbLayer")]
    public class Add_MetaData_to_DbLayer : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Every AddColumn here passes nullable: true, so existing rows need no default value and
        /// each gets NULL in the new column. No store type is given, so the database provider picks
        /// the column type used for a string.
        /// </summary>
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // AddColumn emits an ALTER TABLE statement. Each name in this list, including those
            // beginning Acc_View, must therefore exist as a table in the Dbo schema when the
            // migration runs.
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_VisitorArea", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Visit", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ViewSanadDetailCover", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ViewSanadDetail", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ViewCheckSh", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ViewCheckM", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TozieListDetails", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TozieList", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TolidSummaryDetail", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TolidSummary", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Mavad", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Hazine", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Formula_Mavad", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Formula_Hazine", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Formula_Export", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Formula", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid_Export", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Tolid", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TafsilSelectedDetails", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TafsilSelected", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_TafsilGroup", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Resid", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ProductAttributeRelation", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ProductAttribute", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdSerialDetail", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdSerial", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdSelectedDetails", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdSelected", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdGroupSelectedDetails", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdGroupSelected", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdAnbarRelation", schema: "Dbo", nullable: true);
            // This is the only change to an existing column. The type stays decimal(18, 3), so
            // values keep up to 18 digits with 3 after the point (for example
            // 123456789012345.678). Only the NOT NULL constraint is lifted, because oldNullable is
            // left at its default of false. Existing rows keep their values. The call touches
            // RealAmount rather than MetaData, so its place among the adds does not affect the
            // result.
            migrationBuilder.AlterColumn<decimal>(name: "RealAmount", table: "Acc_PrdAnbarGardaniDet", type: "decimal(18, 3)", schema: "Dbo", nullable: true, oldClrType: typeof(decimal), oldType: "decimal(18, 3)");
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_PrdAnbarGardaniDet", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_OrderAbad", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_NoteGroup", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Note", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_LastPrice", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Kardex", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_HesabGroup", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Depot", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_DepEnteghalDet", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_DepEnteghal", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ChequeShOperation", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ChequeMOperation", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_ChequeBook", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_CallingLog", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_CallingLine", schema: "Dbo", nullable: true);
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_Barcode", schema: "Dbo", nullable: true);
            // Any table added to this list needs a matching DropColumn in Down. Otherwise a
            // rollback leaves the column in place, and applying Up again fails because the column
            // already exists.
            migrationBuilder.AddColumn<string>(name: "MetaData", table: "Acc_AghsatM_Group", schema: "Dbo", nullable: true);
        }

        /// <summary>
        /// Reverses Up by dropping each MetaData column and then restoring RealAmount's NOT NULL
        /// constraint. Dropping discards whatever was stored in those columns. Each drop fails if
        /// its column is not present, so Down only works on a database that Up has already been
        /// applied to.
        /// </summary>
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // DropColumn takes the column name positionally. The column, table and schema names
            // must match those used in Up exactly, or the statement targets a different column or
            // fails.
            migrationBuilder.DropColumn("MetaData", table: "Acc_VisitorArea", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Visit", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ViewSanadDetailCover", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ViewSanadDetail", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ViewCheckSh", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ViewCheckM", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TozieListDetails", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TozieList", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TolidSummaryDetail", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TolidSummary", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Mavad", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Hazine", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Formula_Mavad", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Formula_Hazine", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Formula_Export", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Formula", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid_Export", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Tolid", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TafsilSelectedDetails", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TafsilSelected", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_TafsilGroup", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Resid", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ProductAttributeRelation", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ProductAttribute", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdSerialDetail", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdSerial", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdSelectedDetails", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdSelected", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdGroupSelectedDetails", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdGroupSelected", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdAnbarRelation", schema: "Dbo");
            // Drops only MetaData. RealAmount in this table is left nullable until the last
            // statement of the method changes it.
            migrationBuilder.DropColumn("MetaData", table: "Acc_PrdAnbarGardaniDet", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_OrderAbad", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_NoteGroup", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Note", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_LastPrice", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Kardex", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_HesabGroup", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Depot", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_DepEnteghalDet", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_DepEnteghal", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ChequeShOperation", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ChequeMOperation", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_ChequeBook", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_CallingLog", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_CallingLine", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_Barcode", schema: "Dbo");
            migrationBuilder.DropColumn("MetaData", table: "Acc_AghsatM_Group", schema: "Dbo");
            // Sets nullable back to false, with oldNullable: true describing the state Up left
            // behind. The ALTER fails if any row holds a null RealAmount, so rows written while
            // nulls were allowed must be given a value before rolling back. The type stays
            // decimal(18, 3) on both sides.
            migrationBuilder.AlterColumn<decimal>(name: "RealAmount", table: "Acc_PrdAnbarGardaniDet", type: "decimal(18, 3)", schema: "Dbo", nullable: false, oldClrType: typeof(decimal), oldType: "decimal(18, 3)", oldNullable: true);
        }
    }
}
