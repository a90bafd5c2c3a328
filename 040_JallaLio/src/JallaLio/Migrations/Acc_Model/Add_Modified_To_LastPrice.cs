/*
 * An EF Core migration that adds a required datetime column "Modified" to the Dbo.Acc_LastPrice
 * table and drops it again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Migration = Microsoft.EntityFrameworkCore.Migrations.Migration;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20210522055526_Add_Modified_To_LastPrice")]
    public partial class Add_Modified_To_LastPrice : Migration
    {
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a default; DateTime.Now is read
            // when Up runs, and that local time is stored for them.
            migrationBuilder.AddColumn<DateTime>(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_LastPrice",
                type: "datetime",
                nullable: false,
                defaultValue: DateTime.Now);
        }

        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored Modified value.
            migrationBuilder.DropColumn(
                name: "Modified",
                schema: "Dbo",
                table: "Acc_LastPrice");
        }
    }
}
