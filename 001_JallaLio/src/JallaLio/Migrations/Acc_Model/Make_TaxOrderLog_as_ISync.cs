/*
 * An Entity Framework Core migration that adds a required datetime column "Modified" to
 * Dbo.Acc_TaxOrderLog in Up and drops it in Down, so the two methods exactly undo each other.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240616061156_Make_TaxOrderLog_as_ISync")]
    public partial class Make_TaxOrderLog_as_ISync : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The getdate() default fills existing rows with the current server time, which lets
            // the non-nullable column be added to a populated table.
            migrationBuilder.AddColumn<DateTime>(
                name: "Modified",
                table: "Acc_TaxOrderLog",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "getdate()");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored Modified value.
            migrationBuilder.DropColumn(
                name: "Modified",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");
        }
    }
}
