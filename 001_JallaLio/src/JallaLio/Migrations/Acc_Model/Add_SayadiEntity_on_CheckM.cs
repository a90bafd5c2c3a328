/*
 * Entity Framework Core migration that adds two required columns to Dbo.Acc_PardakhtCheckM in Up,
 * and drops both again in Down to roll the schema back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221024095251_Add_SayadiEntity_on_CheckM")]
    public partial class Add_SayadiEntity_on_CheckM : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so rows already in the table need the SQL default expression
            // to get a value when the column is added.
            migrationBuilder.AddColumn<string>(
                name: "GirandeName",
                table: "Acc_PardakhtCheckM",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            // Existing rows receive 0, which satisfies the NOT NULL constraint on this 64-bit
            // column.
            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping reverses Up and discards any data stored in these columns.
            migrationBuilder.DropColumn(
                name: "GirandeName",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "NationalCode",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");
        }
    }
}
