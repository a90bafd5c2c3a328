/*
 * Adds a required boolean ApplyShippingMark column to ACC_Customer_Orders in Up and drops it in
 * Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_ShippingMark : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false, which a non-nullable column needs when it is added to a
            // table that already has data.
            migrationBuilder.AddColumn<bool>(
                name:       "ApplyShippingMark",
                table:      "ACC_Customer_Orders",
                type:       "bit",
                nullable:   false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Stored flags are lost, so running Up again resets every row to false.
            migrationBuilder.DropColumn(
                name:  "ApplyShippingMark",
                table: "ACC_Customer_Orders");
        }
    }
}
