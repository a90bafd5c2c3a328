/*
 * Entity Framework Core migration that removes the IsDisposed boolean column from the Acc_UserAcc
 * and Acc_Order tables in the Dbo schema, and adds it back on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210523063236_Remove_IsDisposed_From_Database")]
    public partial class Remove_IsDisposed_From_Database : Migration
    {
        /// <summary>
        /// Dropping the columns deletes their stored values, so a later rollback cannot bring them
        /// back.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsDisposed",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsDisposed",
                table: "Acc_Order",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down re-adds each column as a non-nullable bit with default false, so every existing
            // row reads false after rollback, whatever it held before.
            migrationBuilder.AddColumn<bool>(
                name: "IsDisposed",
                table: "Acc_UserAcc",
                schema: "Dbo",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsDisposed",
                table: "Acc_Order",
                schema: "Dbo",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }
    }
}
