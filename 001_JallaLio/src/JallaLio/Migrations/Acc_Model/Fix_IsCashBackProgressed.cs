/*
 * Entity Framework Core migration that drops the SQL default of 1 from the non-nullable bit column
 * IsCashBackProgressed on Dbo.Acc_Order, and puts that default back on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250612132900_Fix_IsCashBackProgressed")]
    public partial class Fix_IsCashBackProgressed : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // With oldDefaultValueSql "1" and no new defaultValueSql, the default is removed, so
            // inserts that omit the column no longer get 1.
            migrationBuilder.AlterColumn<bool>(
                name: "IsCashBackProgressed",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(bool),
                oldType: "bit",
                oldDefaultValueSql: "1"
            );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Sets defaultValueSql "1" again, so rows inserted without this column are stored as
            // true.
            migrationBuilder.AlterColumn<bool>(
                name: "IsCashBackProgressed",
                table: "Acc_Order",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(bool),
                defaultValueSql: "1"
            );
        }
    }
}
