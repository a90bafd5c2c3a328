/*
 * Adds a non-nullable float ProfitSum column to the Acc_AghsatM_Group table on upgrade and drops
 * it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_ProfitSum_to_aghsatMGroup : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0.0, since a non-nullable column needs a value when it is
            // added.
            migrationBuilder.AddColumn<double>(
                name: "ProfitSum",
                table: "Acc_AghsatM_Group",
                type: "float",
                nullable: false,
                defaultValue: 0.0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored ProfitSum value.
            migrationBuilder.DropColumn(
                name: "ProfitSum",
                table: "Acc_AghsatM_Group");
        }
    }
}
