/*
 * An EF Core migration that adds a required 16-bit Ordinal column to Dbo.Acc_PrdSerialDetail and
 * removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220717055812_Add_Ordinal_to_SerialDetail")]
    public partial class Add_Ordinal_to_SerialDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The SQL default of 0 fills rows that already exist, so the non-nullable column can
            // be added to a populated table.
            migrationBuilder.AddColumn<short>("Ordinal", "Acc_PrdSerialDetail", schema: "Dbo", nullable: false, defaultValueSql: "((0))");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored Ordinal value.
            migrationBuilder.DropColumn("Ordinal", "Acc_PrdSerialDetail", "Dbo");
        }
    }
}
