/*
 * Extends the Acc_ReceptionCheck and Acc_PardakhtCheckSh tables in the Dbo schema with the same
 * three columns: NationalCode as a long, and PardazandeName and SayadiIdentity as strings of at
 * most 100 characters. Up adds them and Down drops them again. Entity Framework Core applies the
 * steps in the order written, and the DbContext attribute binds this migration to
 * Acc_ModelContext.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221024060158_Add_SayadiIdentity")]
    public partial class Add_SayadiIdentity : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each added column is non-nullable, so rows already in the table need a value. Here
            // the database fills existing rows with 0.
            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            // The string columns take their default from a SQL expression instead of a CLR value.
            // The database then supplies it to existing rows and to any later insert that omits
            // the column.
            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<string>(
                name: "SayadiIdentity",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            // The second table gets the same three definitions, so the two tables stay alike in
            // shape.
            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                table: "Acc_PardakhtCheckSh",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<string>(
                name: "SayadiIdentity",
                table: "Acc_PardakhtCheckSh",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards whatever values it holds, so rolling back loses data
            // written after Up. The six drops are independent of one another, so their order does
            // not matter.
            migrationBuilder.DropColumn(
                name: "NationalCode",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PardazandeName",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SayadiIdentity",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "NationalCode",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PardazandeName",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SayadiIdentity",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");
        }
    }
}
