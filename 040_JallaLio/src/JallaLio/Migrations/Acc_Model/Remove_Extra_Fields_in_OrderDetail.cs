/*
 * An Entity Framework Core migration for the Acc_ModelContext database that removes six boolean
 * columns from the Dbo.Acc_OrderDetail table and can put them back. Up drops ChangeInDiscount,
 * ChangeInPrice and ChangeInVisitorPrice1 to ChangeInVisitorPrice4. Down re-adds the same six
 * columns. Their earlier values are not kept, so a rollback leaves every row set to false.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210421121143_Remove_Extra_Fields_in_OrderDetail")]
    public partial class Remove_Extra_Fields_in_OrderDetail : Migration
    {
        /// <summary>
        /// Each DropColumn is its own migration operation, so the six columns can be removed in any
        /// order.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns deletes the values stored in them. Any entity mapping or
            // query that still refers to one of these columns will fail against the migrated
            // schema.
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

        /// <summary>
        /// Down reverses Up column for column, using the same table and schema names, so the schema
        /// after a rollback matches the schema before Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value when it is added back. The
            // default of false supplies that value, which is why every restored flag reads false.
            migrationBuilder.AddColumn<bool>(
                name: "ChangeInDiscount",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInPrice",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice1",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice2",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice3",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            // This column is restored exactly like the other five: a non-null bit that defaults to
            // false.
            migrationBuilder.AddColumn<bool>(
                name: "ChangeInVisitorPrice4",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");
        }
    }
}
