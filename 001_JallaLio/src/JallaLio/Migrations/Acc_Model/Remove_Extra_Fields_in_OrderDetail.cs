/*
 * Removes six boolean flag columns from the Acc_OrderDetail table in the Dbo schema and puts them
 * back on rollback. EF Core runs Up when this migration is applied to the database tied to
 * Acc_ModelContext, and Down when it is reverted. The two methods mirror each other column for
 * column, so a change to one must be matched in the other.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210421121143_Remove_Extra_Fields_in_OrderDetail")]
    public partial class Remove_Extra_Fields_in_OrderDetail : Migration
    {
        /// <summary>
        /// Each drop deletes the column along with its stored values, so the flags held in existing
        /// order detail rows are gone once this runs.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "ChangeInDiscount",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ChangeInPrice",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ChangeInVisitorPrice1",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ChangeInVisitorPrice2",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ChangeInVisitorPrice3",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ChangeInVisitorPrice4",
                table: "Acc_OrderDetail",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The re-added columns are non-nullable bit, so existing rows need a default. Every
            // existing row gets false rather than the value it had before Up, because that data
            // was not kept.
            migrationBuilder.AddColumn<bool>(
                name: "ChangeInDiscount",
                table: "Acc_OrderDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInPrice",
                table: "Acc_OrderDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice1",
                table: "Acc_OrderDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice2",
                table: "Acc_OrderDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice3",
                table: "Acc_OrderDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // Same shape as the five columns above; all six use the Dbo schema, matching the drops
            // in Up.
            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice4",
                table: "Acc_OrderDetail",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }
    }
}
