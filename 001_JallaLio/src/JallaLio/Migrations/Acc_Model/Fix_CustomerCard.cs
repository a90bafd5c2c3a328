/*
 * Changes the accounting and hotel schema: Up removes four text columns from Acc_CusCard, renames
 * CardNO to CardNo and adds a required decimal ExtraPrice column to Hotel_Room. Down undoes these
 * steps, beginning with Up's last one.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230515140646_Fix_CustomerCard")]
    public partial class Fix_CustomerCard : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its stored values, and Down cannot bring them back.
            migrationBuilder.DropColumn(
                name: "CusCode",
                schema: "Dbo",
                table: "Acc_CusCard");

            migrationBuilder.DropColumn(
                name: "CusName",
                schema: "Dbo",
                table: "Acc_CusCard");

            migrationBuilder.DropColumn(
                name: "STDesc",
                schema: "Dbo",
                table: "Acc_CusCard");

            migrationBuilder.DropColumn(
                name: "STName",
                schema: "Dbo",
                table: "Acc_CusCard");

            // Only the letter casing changes; a rename keeps the column's data, unlike the drops
            // above.
            migrationBuilder.RenameColumn(
                name: "CardNO",
                schema: "Dbo",
                table: "Acc_CusCard",
                newName: "CardNo");

            // Being non-nullable with a default of 0 lets existing Hotel_Room rows take a value
            // when the column appears; decimal(18, 3) keeps three places after the point, as in
            // 12.345.
            migrationBuilder.AddColumn<decimal>(
                name: "ExtraPrice",
                schema: "Dbo",
                table: "Hotel_Room",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // Removing ExtraPrice also discards any prices stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ExtraPrice",
                schema: "Dbo",
                table: "Hotel_Room");

            // Restores the original casing CardNO.
            migrationBuilder.RenameColumn(
                name: "CardNo",
                schema: "Dbo",
                table: "Acc_CusCard",
                newName: "CardNO");

            // Comes back as non-nullable nvarchar(max), so every existing row gets the
            // empty-string default rather than its earlier value.
            migrationBuilder.AddColumn<string>(
                name: "CusCode",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // Like CusCode, existing rows receive an empty string.
            migrationBuilder.AddColumn<string>(
                name: "CusName",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // Same empty-string default applies here.
            migrationBuilder.AddColumn<string>(
                name: "STDesc",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // Same empty-string default applies here.
            migrationBuilder.AddColumn<string>(
                name: "STName",
                schema: "Dbo",
                table: "Acc_CusCard",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");
        }
    }
}
