/*
 * Adds a non-nullable short Ordinal column to Dbo.Acc_DepEnteghalDet, and removes it again on
 * rollback, as an EF Core migration tied to Acc_ModelContext.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220110082133_Add_Ordinal_to_DepEnteghalDet")]
    public partial class Add_Ordinal_to_DepEnteghalDet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows that already exist get 0, since a non-nullable column needs a value for each of
            // them.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                table: "Acc_DepEnteghalDet",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, and any Ordinal values stored since then are lost.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                table: "Acc_DepEnteghalDet",
                schema: "Dbo");
        }
    }
}
