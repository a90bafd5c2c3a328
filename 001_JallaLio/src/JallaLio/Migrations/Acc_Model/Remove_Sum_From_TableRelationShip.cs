/*
 * An EF Core migration for the Acc_ModelContext model: Up removes the Sum column from
 * Dbo.Acc_TableRelationShip, and Down restores it as a required decimal column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20231105055826_Remove_Sum_From_TableRelationShip")]
    public partial class Remove_Sum_From_TableRelationShip : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so running Down afterwards cannot
            // bring them back.
            migrationBuilder.DropColumn(
                name: "Sum",
                table: "Acc_TableRelationShip",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Every existing row gets 0, since a non-nullable column added to a populated table
            // needs a default; decimal(18, 3) holds up to 15 integer digits and 3 decimals.
            migrationBuilder.AddColumn<decimal>(
                name: "Sum",
                table: "Acc_TableRelationShip",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");
        }
    }
}
