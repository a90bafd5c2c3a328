/*
 * Schema migration for the Acc_Note table in the Dbo schema. Up replaces the HGuid and HType
 * columns with EntityGuid and EntityType, adds DisplayState, and makes CashierGuid nullable; Down
 * undoes each of these steps. Entity Framework Core runs Up when applying the migration and Down
 * when rolling it back, and the attributes tie it to Acc_ModelContext.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20211021124510_Add_MetaData")]
    public partial class Add_MetaData : Migration
    {
        /// <summary>
        /// Nothing copies HGuid or HType into EntityGuid or EntityType before they are dropped, so
        /// their values are lost on upgrade.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "HGuid",
                table: "Acc_Note",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_Note",
                schema: "Dbo");

            // Relaxing CashierGuid to nullable keeps existing values, and oldType records the
            // prior SQL type of the column.
            migrationBuilder.AlterColumn<System.Guid>(
                name: "CashierGuid",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(System.Guid),
                oldType: "uniqueidentifier",
                oldNullable: false);

            // The three new columns are non-nullable, so each needs a default to fill the rows
            // already in the table: existing notes get DisplayState 0, EntityType 0 and the fixed
            // Guid default.
            migrationBuilder.AddColumn<int>(
                name: "DisplayState",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<System.Guid>(
                name: "EntityGuid",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: false,
                defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<short>(
                name: "EntityType",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DisplayState",
                table: "Acc_Note",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "EntityGuid",
                table: "Acc_Note",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "EntityType",
                table: "Acc_Note",
                schema: "Dbo");

            // No default is given here, so restoring NOT NULL fails if any row holds a null
            // CashierGuid.
            migrationBuilder.AlterColumn<System.Guid>(
                name: "CashierGuid",
                table: "Acc_Note",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(System.Guid),
                oldNullable: true);

            // Every row gets the supplied default in the re-added HGuid and HType columns, not its
            // pre-upgrade value.
            migrationBuilder.AddColumn<System.Guid>(
                name: "HGuid",
                table: "Acc_Note",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_Note",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }
    }
}
