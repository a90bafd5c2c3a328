/*
 * Entity Framework Core schema migration that adds a non-nullable short column named Ordinal to
 * the Dbo.Acc_ProductGroupRelation table, and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240124075724_Add_Ordinal_to_ProductGroupRelation")]
    public partial class Add_Ordinal_to_ProductGroupRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is not nullable, existing rows receive the default value 0.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ProductGroupRelation",
                nullable: false,
                defaultValue: (short)0
            );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every Ordinal value that has been stored since this migration
            // was applied.
            migrationBuilder.DropColumn(name: "Ordinal", schema: "Dbo", table: "Acc_ProductGroupRelation");
        }
    }
}
