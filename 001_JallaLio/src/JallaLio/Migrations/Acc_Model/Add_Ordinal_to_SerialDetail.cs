/*
 * An EF Core migration for the Acc_ModelContext schema: Up adds a required smallint Ordinal column
 * to Dbo.Acc_PrdSerialDetail, and Down drops it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220717055812_Add_Ordinal_to_SerialDetail")]
    public partial class Add_Ordinal_to_SerialDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The SQL default of 0 gives existing rows a value, which lets a non-nullable column
            // be added to a table that already holds data.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail",
                nullable: false,
                defaultValueSql: "((0))"
            );
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored Ordinal; running Up again resets them all
            // to 0.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail"
            );
        }
    }
}
