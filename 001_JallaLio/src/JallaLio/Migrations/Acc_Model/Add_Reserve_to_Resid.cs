/*
 * Entity Framework Core migration that adds an optional Reserve text column, at most 500
 * characters, to Dbo.Acc_Resid, and drops it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230823091047_Add_Reserve_to_Resid")]
    public partial class Add_Reserve_to_Resid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in the table need no default value when it
            // is added.
            migrationBuilder.AddColumn<string>(
                name: "Reserve",
                schema: "Dbo",
                table: "Acc_Resid",
                maxLength: 500,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes every value stored in Reserve, and reapplying the migration
            // leaves the column null.
            migrationBuilder.DropColumn(
                name: "Reserve",
                schema: "Dbo",
                table: "Acc_Resid");
        }
    }
}
