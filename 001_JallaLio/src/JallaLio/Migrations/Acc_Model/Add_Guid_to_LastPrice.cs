/*
 * EF Core migration for Acc_ModelContext: Up empties Acc_LastPrice and then adds a required Guid
 * column to it, and Down drops that column again.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20230326102145_Add_Guid_to_LastPrice")]
    public partial class Add_Guid_to_LastPrice : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Deletes every row first, so the non-nullable column is added to an empty table and
            // no existing row ends up with the default value.
            migrationBuilder.Sql("Delete From Acc_LastPrice");
            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only the column is dropped; rows deleted by Up are not restored.
            migrationBuilder.DropColumn(
                name: "Guid",
                schema: "Dbo",
                table: "Acc_LastPrice");
        }
    }
}
