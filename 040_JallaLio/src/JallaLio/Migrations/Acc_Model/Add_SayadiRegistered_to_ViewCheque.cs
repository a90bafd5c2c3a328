/*
 * Adds a non-nullable boolean SayadiRegistered column to the Dbo tables Acc_ViewCheckSh and
 * Acc_ViewCheckM. Down removes both columns again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221212075856_Add_SayadiRegistered_to_ViewCheque")]
    public partial class Add_SayadiRegistered_to_ViewCheque : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false gives each existing row a value, which lets the NOT NULL column
            // be added to a table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false,
                defaultValue: false);

            // The same column and default go on the second table, so both tables keep the same
            // shape.
            migrationBuilder.AddColumn<bool>(
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any flag values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");

            migrationBuilder.DropColumn(
                name: "SayadiRegistered",
                schema: "Dbo",
                table: "Acc_ViewCheckM");
        }
    }
}
