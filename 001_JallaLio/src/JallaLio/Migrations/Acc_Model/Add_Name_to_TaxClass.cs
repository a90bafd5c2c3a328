/*
 * Entity Framework Core migration that adds a required Name column of up to 500 characters to the
 * Dbo.Acc_Tax table, and drops it again on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240403052525_Add_Name_to_TaxClass")]
    public partial class Add_Name_to_TaxClass : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default value fills Name on rows that already exist, because a non-nullable
            // column cannot be added to a populated table without one.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "Acc_Tax",
                maxLength: 500,
                schema: "Dbo",
                nullable: false,
                defaultValue: "");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every Name value stored since Up ran.
            migrationBuilder.DropColumn(
                name: "Name",
                table: "Acc_Tax",
                schema: "Dbo");
        }
    }
}
