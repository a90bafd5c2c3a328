/*
 * Adds a required integer Ordinal column to seven tables in the Dbo schema of Acc_ModelContext
 * (Up) and removes the same seven columns (Down). Each column is non-nullable with a default, so
 * existing rows receive 0 and the change succeeds on tables that already hold data. Each step
 * touches a different table and none depends on another, so their order in either method has no
 * effect.
 */
#region Using directives

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using JallaLio.Model;

#endregion

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221206092007_Add_Ordinal_to_KhazaneItem")]
    public partial class Add_Ordinal_to_KhazaneItem : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills every existing row; without it a non-null column could not be
            // added to a table that already has rows.
            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ReceptionNaghd",
                nullable: false,
                defaultValue: 0);

            // Same column definition as above, so all seven tables share one Ordinal shape.
            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtNaghd",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                nullable: false,
                defaultValue: 0);

            // Last of the seven additions; Down drops a column for each table listed here, which
            // fully reverses Up.
            migrationBuilder.AddColumn<int>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtBank",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards every stored Ordinal value; running Up again brings the columns
            // back filled with 0, not the earlier numbers.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ReceptionNaghd");

            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtNaghd");

            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM");

            // Matches the final AddColumn in Up, after which all seven tables are back to their
            // earlier shape.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_PardakhtBank");
        }
    }
}
