/*
 * Schema migration on the Dbo.Acc_Placement table: Up adds two nullable text columns, Description
 * and Title, and Down drops the same two, so running Down after Up restores the earlier schema.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240826120755_Add_Title_to_Placement")]
    public partial class Add_Title_to_Placement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No maxLength is given, so the provider's default length for strings applies to
            // Description.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Acc_Placement",
                schema: "Dbo",
                nullable: true);

            // Title is capped at 500 characters. Because it is nullable, existing rows need no
            // default value.
            migrationBuilder.AddColumn<string>(
                name: "Title",
                table: "Acc_Placement",
                maxLength: 500,
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns deletes any data stored in them.
            migrationBuilder.DropColumn(
                name: "Description",
                table: "Acc_Placement",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Title",
                table: "Acc_Placement",
                schema: "Dbo");
        }
    }
}
