/*
 * An Entity Framework Core migration for Acc_ModelContext that adds a nullable text column
 * SerialzeData to Dbo.Acc_OrderDetail in Up and removes it in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;

#nullable disable
namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221010061410_Add_SerialedData_to_OrderDetail")]
    /// <inheritdoc />
    public partial class Add_SerialedData_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows receive null and no default value is
            // needed.
            migrationBuilder.AddColumn<string>(
                name: "SerialzeData",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Must name the same column, schema and table as Up; any values stored in the column
            // are lost.
            migrationBuilder.DropColumn(
                name: "SerialzeData",
                schema: "Dbo",
                table: "Acc_OrderDetail");
        }
    }
}
