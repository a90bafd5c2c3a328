/*
 * Entity Framework Core migration that adds a nullable string column, AttendanceAccess, to the
 * Dbo.Acc_UserAcc table on upgrade and drops it on downgrade.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251230055120_Add_AttendanceAccess_to_UserAcc")]
    public partial class Add_AttendanceAccess_to_UserAcc : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows take null and no default value is needed.
            migrationBuilder.AddColumn<string>(
                name: "AttendanceAccess",
                schema: "Dbo",
                table: "Acc_UserAcc",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, and any values already stored in the column are lost.
            migrationBuilder.DropColumn(
                name: "AttendanceAccess",
                schema: "Dbo",
                table: "Acc_UserAcc");
        }
    }
}
