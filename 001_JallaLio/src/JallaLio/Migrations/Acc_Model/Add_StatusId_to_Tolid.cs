/*
 * An EF Core migration for Acc_ModelContext that adds a required StatusId column to Dbo.Acc_Tolid,
 * and removes it again on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251217080225_Add_StatusId_to_Tolid")]
    public partial class Add_StatusId_to_Tolid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills StatusId on existing rows, so a non-nullable column can be
            // added to a table that already has data.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored StatusId value.
            migrationBuilder.DropColumn(
                name: "StatusId",
                table: "Acc_Tolid",
                schema: "Dbo");
        }
    }
}
