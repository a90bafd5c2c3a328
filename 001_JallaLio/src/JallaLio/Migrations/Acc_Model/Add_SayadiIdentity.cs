/*
 * Adds three non-nullable columns, NationalCode, PardazandeName and SayadiIdentity, to both
 * Acc_ReceptionCheck and Acc_PardakhtCheckSh in the Dbo schema. Down removes exactly those six
 * columns. EF Core runs Up when this migration is applied and Down when it is reverted, and the
 * two methods mirror each other column for column.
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
            
            // Because the column cannot be null, rows already in the table receive the default of
            // 0 when the column is added.
            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            // The default is raw SQL for an empty string literal, so existing rows still get a
            // non-null value. The column holds at most 100 characters.
            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            // This has the same shape as PardazandeName: at most 100 characters, with an empty
            // default for rows that already exist.
            migrationBuilder.AddColumn<string>(
                name: "SayadiIdentity",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            // The same three additions are repeated for the second table, so both tables end up
            // with identical column definitions.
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
            

            // Dropping a column discards any values stored in it. Running Up again brings the
            // columns back holding only their defaults.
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

            // The second table is reverted in the same order its columns were added.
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
