/*
 * Adds a required ShortName column to Dbo.Acc_ProductGroup and fills it from Name for existing
 * rows; Down removes the column again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241119073419_Add_ShortName_to_ProductGroup")]
    public partial class Add_ShortName_to_ProductGroup : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The empty default lets existing rows accept a non-nullable column before the update
            // below fills it.
            migrationBuilder.AddColumn<string>(
                name: "ShortName",
                schema: "Dbo",
                table: "Acc_ProductGroup",
                maxLength: 200,
                nullable: false,
                defaultValue: "");
            // Must run after AddColumn; with no WHERE, every row gets ShortName=Name, Modified set
            // to server time and ServerStatus 0.
            migrationBuilder.Sql($"Update Acc_ProductGroup Set ShortName=Name, Modified=GetDate(), ServerStatus=0");


        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards all ShortName values.
            migrationBuilder.DropColumn(
                name: "ShortName",
                schema: "Dbo",
                table: "Acc_ProductGroup");


        }
    }
}
