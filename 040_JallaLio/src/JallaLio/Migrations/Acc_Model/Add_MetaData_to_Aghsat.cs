/*
 * Entity Framework Core migration that adds a nullable string column named MetaData to four tables
 * in the Dbo schema, and drops those columns again on rollback. The DbContext attribute binds it
 * to Acc_ModelContext, and the Migration attribute's id fixes its position among that context's
 * migrations. Up and Down touch the same four tables, so reverting restores the earlier schema
 * shape.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221029140609_Add_MetaData_to_Aghsat")]
    public partial class Add_MetaData_to_Aghsat : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Marking the column nullable lets existing rows receive it without a default value;
            // the next three calls repeat this for the remaining tables.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_AghsatShakhsi",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any MetaData values stored since Up ran, so a revert
            // cannot be undone without data loss.
            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_AghsatShakhsi");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
