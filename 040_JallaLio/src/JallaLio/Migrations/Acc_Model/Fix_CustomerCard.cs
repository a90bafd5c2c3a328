/*
 * Reshapes the schema for the Acc_ModelContext model by removing four text columns from
 * Dbo.Acc_CusCard, changing the casing of its card number column and adding a required price
 * column to Dbo.Hotel_Room. Down reverses each step in the opposite order and restores the table
 * shapes, but not any data that Up dropped.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230515140646_Fix_CustomerCard")]
    public partial class Fix_CustomerCard : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping these four columns discards their stored values, and nothing in Down can
            // bring them back.
            migrationBuilder.DropColumn(
                name: "CusCode",
                table: "Acc_CusCard",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CusName",
                table: "Acc_CusCard",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "STDesc",
                table: "Acc_CusCard",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "STName",
                table: "Acc_CusCard",
                schema: "Dbo");

            // Only the casing of the column name changes; Down applies the reverse rename.
            migrationBuilder.RenameColumn(
                name: "CardNO",
                schema: "Dbo",
                table: "Acc_CusCard",
                newName: "CardNo");

            // The column is non-nullable, so existing Hotel_Room rows receive 0. decimal(18, 3)
            // allows 15 integer digits and 3 fractional digits, so 1234.5 is stored as 1234.500.
            migrationBuilder.AddColumn<decimal>(
                name: "ExtraPrice",
                schema: "Dbo",
                table: "Hotel_Room",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up in reverse order, so the column that Up added last is removed first.
            migrationBuilder.DropColumn(
                name: "ExtraPrice",
                schema: "Dbo",
                table: "Hotel_Room");

            migrationBuilder.RenameColumn(
                name: "CardNo",
                schema: "Dbo",
                table: "Acc_CusCard",
                newName: "CardNO");

            // The re-added columns are non-nullable, so every existing row gets the default value
            // rather than the data that Up dropped.
            migrationBuilder.AddColumn<string>(
                name: "CusCode",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "CusName",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "STDesc",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "STName",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");
        }
    }
}
