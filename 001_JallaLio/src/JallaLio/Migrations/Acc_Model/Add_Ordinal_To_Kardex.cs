/*
 * Entity Framework Core migration for Acc_ModelContext that adds a required short Ordinal column
 * to Dbo.Acc_Kardex and drops it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220228130306_Add_Ordinal_To_Kardex")]
    public partial class Add_Ordinal_To_Kardex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 lets existing rows meet the non-null rule, so every row already
            // present starts with Ordinal 0.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_Kardex",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back loses all stored Ordinal values; reapplying resets them to 0.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_Kardex");
        }
    }
}
