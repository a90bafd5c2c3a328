/*
 * Replaces the two text columns of the Dbo.Acc_CashiersLog table with two nullable binary columns,
 * and Down restores the text columns. Neither direction copies values between the old and new
 * columns, so data in the dropped columns is lost.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240228091145_Add_SerializeData_to_CashierLog")]
    public partial class Add_SerializeData_to_CashierLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the text columns first discards their contents, and nothing here converts
            // them into the binary form.
            migrationBuilder.DropColumn(
                name: "Ser_New",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Ser_OLD",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // These are nullable, so rows already in the table get null instead of needing a
            // default value.
            migrationBuilder.AddColumn<byte[]>(
                name: "NewSerializedData",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<byte[]>(
                name: "OldSerializedData",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the binary columns and their data before it recreates the text columns.
            migrationBuilder.DropColumn(
                name: "NewSerializedData",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OldSerializedData",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // The text columns come back as nullable nvarchar(max), so existing rows hold null
            // rather than their earlier text.
            migrationBuilder.AddColumn<string>(
                name: "Ser_New",
                table: "Acc_CashiersLog",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Ser_OLD",
                table: "Acc_CashiersLog",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);
        }
    }
}
