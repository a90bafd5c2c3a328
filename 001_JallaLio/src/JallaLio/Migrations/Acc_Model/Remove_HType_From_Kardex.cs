/*
 * An Entity Framework Core migration for Acc_ModelContext that removes the HType column from
 * Dbo.Acc_Kardex and adds it back on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210720080945_Remove_HType_From_Kardex")]
    public partial class Remove_HType_From_Kardex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values.
            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_Kardex",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column comes back as a nullable smallint, so existing rows get null and the old
            // values are not restored.
            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_Kardex",
                type: "smallint",
                nullable: true,
                schema: "Dbo");
        }
    }
}
