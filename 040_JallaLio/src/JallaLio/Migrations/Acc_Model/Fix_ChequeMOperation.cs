/*
 * Entity Framework Core migration that reshapes the cheque operation table and adds one nullable
 * date column to the sanad detail table. Up removes three columns from Acc_ChequeMOperation and
 * adds six new ones, and Down undoes exactly those changes in reverse. The DbContext attribute
 * ties the migration to Acc_ModelContext, and the Migration attribute's id sets where it falls in
 * the migration order.
 */
#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20220516053951_Fix_ChequeMOperation")]
    public partial class Fix_ChequeMOperation : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Applied when migrating forward. Dropping a column discards its stored values, so nothing
        /// from BeforeSt, Id2 or Operation can be recovered afterwards.
        /// </summary>
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "BeforeSt",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Id2",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Operation",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            // This is the only change outside Acc_ChequeMOperation. The column is nullable, so
            // existing rows receive NULL and need no default.
            migrationBuilder.AddColumn<System.DateTime>(
                name: "DateSarresid",
                table: "Acc_SanadDet",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            // No column type is given, so the provider's default mapping for strings is used.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsCreditTafsilAffective",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDebitTafsilAffective",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: true);

            // NewState is non-nullable, so defaultValue 0 fills it in for every existing row.
            // OldState, added next, is nullable and starts as NULL instead.
            migrationBuilder.AddColumn<int>(
                name: "NewState",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "OldState",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                nullable: true);
        }
        
        /// <summary>
        /// Reverting drops the six added columns before re-creating the three removed ones, which
        /// returns the schema to the shape the previous migration left behind.
        /// </summary>
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DateSarresid",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsCreditTafsilAffective",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsDebitTafsilAffective",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "NewState",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OldState",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            // These columns are non-nullable, so existing rows take the default 0. The values that
            // were dropped in Up do not come back.
            migrationBuilder.AddColumn<short>(
                name: "BeforeSt",
                table: "Acc_ChequeMOperation",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<int>(
                name: "Id2",
                table: "Acc_ChequeMOperation",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Operation",
                table: "Acc_ChequeMOperation",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
        }
    }
}
