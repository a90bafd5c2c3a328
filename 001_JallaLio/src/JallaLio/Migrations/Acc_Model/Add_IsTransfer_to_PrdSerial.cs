/*
 * An EF Core migration that adds a non-nullable boolean IsTransfer column to Dbo.Acc_PrdSerial and
 * removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20240213113251_Add_IsTransfer_to_PrdSerial")]
    public partial class Add_IsTransfer_to_PrdSerial : Migration {
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Existing rows get false, because a non-nullable column needs a value for them.
            migrationBuilder.AddColumn<bool>(name: "IsTransfer", table: "Acc_PrdSerial", schema: "Dbo", nullable: false, defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder) {
            // Rolling back discards any stored IsTransfer values, and applying Up again resets
            // them to false.
            migrationBuilder.DropColumn(name: "IsTransfer", schema: "Dbo", table: "Acc_PrdSerial");
        }
    }
}
