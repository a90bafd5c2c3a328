/*
 * EF Core migration that adds a required integer Ordinal column to Dbo.Acc_SanadDet in Up and
 * removes it in Down, so applying then reverting leaves the table's columns as before.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20221002120700_addColOrdinalToSanadDet")]
    public partial class addColOrdinalToSanadDet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills the new column on existing rows, which lets the NOT NULL
            // constraint hold at once.
            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                table: "Acc_SanadDet",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored Ordinal value.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                table: "Acc_SanadDet",
                schema: "Dbo");
        }
    }
}
