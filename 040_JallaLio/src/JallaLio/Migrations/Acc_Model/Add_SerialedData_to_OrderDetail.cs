/*
 * Adds a nullable text column to the order-detail table in the Dbo schema and removes it again on
 * rollback.
 */
#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221010061410_Add_SerialedData_to_OrderDetail")]
    public partial class Add_SerialedData_to_OrderDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Positional arguments leave store type, unicode and max length to the provider and
            // make the column nullable, so existing rows need no default value.
            migrationBuilder.AddColumn<string>("SerialzeData", "Acc_OrderDetail", null, null, null, false, "Dbo", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes whatever data it holds.
            migrationBuilder.DropColumn("SerialzeData", "Acc_OrderDetail", "Dbo");
        }
    }
}
