/*
 * Entity Framework Core migration that drops the LogType column from Acc_CashiersLog and adds an
 * optional MappId text column to Acc_Product; Down reverses both steps in the opposite order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250205062105_Add_MappId_to_Product")]
    public partial class Add_MappId_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Any stored LogType values are lost here, and Down cannot bring them back.
            migrationBuilder.DropColumn(
                name: "LogType",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            // Nullable, so existing product rows need no value when the column appears.
            migrationBuilder.AddColumn<string>(
                name: "MappId",
                schema: "Dbo",
                table: "Acc_Product",
                maxLength: 500,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "MappId",
                schema: "Dbo",
                table: "Acc_Product");

            // The column is re-created as non-nullable, so every existing row gets the default of
            // 0.
            migrationBuilder.AddColumn<short>(
                name: "LogType",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);
        }
    }
}
