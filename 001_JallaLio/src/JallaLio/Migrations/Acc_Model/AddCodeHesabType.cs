/*
 * Reshapes the accounting tables in the Dbo schema. Up removes Count and Sum from Acc_HesabGroup,
 * gives Acc_HesabType a numeric Code, and turns the Acc_HesabGroup Code from text into an int.
 * Down undoes these steps in reverse order. The DbContext attribute binds the migration to
 * Acc_ModelContext, and the Migration id places it among that context's other migrations.
 */
#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    using Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231028101847_AddCodeHesabType")]
    public partial class AddCodeHesabType : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and Down re-creates the column
            // without restoring them.
            migrationBuilder.DropColumn(
                name: "Count",
                table: "Acc_HesabGroup",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Sum",
                table: "Acc_HesabGroup",
                schema: "Dbo");

            // Rows already in Acc_HesabType receive 0, because the new column is non-nullable.
            migrationBuilder.AddColumn<short>(
                name: "Code",
                table: "Acc_HesabType",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // Each existing text value must convert to an integer for this change to succeed.
            migrationBuilder.AlterColumn<int>(
                name: "Code",
                table: "Acc_HesabGroup",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Code",
                table: "Acc_HesabType",
                schema: "Dbo");

            // Turns each integer code back into its text form.
            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "Acc_HesabGroup",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(int));

            // Re-added columns start at 0 in every row, not at the values that Up dropped.
            migrationBuilder.AddColumn<int>(
                name: "Count",
                table: "Acc_HesabGroup",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<decimal>(
                name: "Sum",
                table: "Acc_HesabGroup",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }
    }
}
