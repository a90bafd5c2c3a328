/*
 * Adds seven pricing columns to Hotel_ReciptDetal and two columns to Hotel_Recipt in the Dbo
 * schema, plus an indexed foreign key from Hotel_Recipt to Acc_Tafsil. Down removes all of it
 * again. EF Core runs Up when the migration is applied and Down when the database is rolled back
 * past it. The Migration attribute id sets this migration's place among the other migrations of
 * Acc_ModelContext.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230415101649_Fix_Migrations")]
    public partial class Fix_Migrations : Migration
    {
        /// <summary>
        /// Columns come first, then the index, then the foreign key, because each later step needs
        /// the PresenterGuid column to exist already.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Non-nullable columns need a default so that rows already in the table can be filled;
            // here they get 0. decimal(18, 3) keeps 15 integer digits and 3 fractional ones, so
            // 12.3456 is stored as 12.346.
            migrationBuilder.AddColumn<decimal>(
                name: "AvarezPercent",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Discount",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.0m);

            migrationBuilder.AddColumn<decimal>(
                name: "DiscountPercent",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.0m);

            // No explicit store type is given here, so the provider's default mapping for int is
            // used.
            migrationBuilder.AddColumn<int>(
                name: "ExtraCount",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<decimal>(
                name: "ExtraPrice",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.0m);

            // Nullable with no default, so existing detail rows get NULL MetaData.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TaxPercent",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.0m);

            // Existing receipts get DateM = 1753-01-01, the SQL Server datetime minimum, and
            // code reading DateM must treat that value as "no date".
            migrationBuilder.AddColumn<DateTime>(
                name: "DateM",
                schema: "Dbo",
                table: "Hotel_Recipt",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Nullable, so existing receipts start with no presenter and the foreign key added
            // below accepts them.
            migrationBuilder.AddColumn<Guid>(
                name: "PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Recipt",
                nullable: true);

            // The index on the foreign key column speeds up joins and the checks run when
            // Acc_Tafsil rows are deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Recipt",
                column: "PresenterGuid");

            // No onDelete is passed, so the EF Core default of NoAction applies: deleting an
            // Acc_Tafsil row that a receipt still references fails.
            migrationBuilder.AddForeignKey(
                name: "FK_Hotel_Recipt_Acc_Tafsil_PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Recipt",
                column: "PresenterGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint must be dropped before PresenterGuid, since a column cannot be
            // removed while a foreign key still uses it.
            migrationBuilder.DropForeignKey(
                name: "FK_Hotel_Recipt_Acc_Tafsil_PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Recipt");

            // The index is dropped before its column for the same reason.
            migrationBuilder.DropIndex(
                name: "IX_Hotel_Recipt_PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Recipt");

            migrationBuilder.DropColumn(
                name: "AvarezPercent",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropColumn(
                name: "Discount",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropColumn(
                name: "DiscountPercent",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropColumn(
                name: "ExtraCount",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropColumn(
                name: "ExtraPrice",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropColumn(
                name: "TaxPercent",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            // Dropping these columns discards any values stored in them since Up ran.
            migrationBuilder.DropColumn(
                name: "DateM",
                schema: "Dbo",
                table: "Hotel_Recipt");

            migrationBuilder.DropColumn(
                name: "PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Recipt");
        }
    }
}
