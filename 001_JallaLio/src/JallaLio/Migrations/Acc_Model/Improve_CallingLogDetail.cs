/*
 * Adds an integer Version column to Acc_CallingLogDetail and a unique index on Acc_CallingLog.Uuid
 * in the Dbo schema when applied, and removes both in reverse order when rolled back.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20231219055536_Improve_CallingLogDetail")]
    public partial class Improve_CallingLogDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows that already exist are filled with 0.
            migrationBuilder.AddColumn<int>(
                name: "Version",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                nullable: false,
                defaultValue: 0);

            // The filter allows any number of rows with a null Uuid, but non-null values must be
            // distinct, so creation fails if stored data already repeats one.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CallingLog_Uuid",
                schema: "Dbo",
                table: "Acc_CallingLog",
                column: "Uuid",
                unique: true,
                filter: "Uuid IS NOT NULL");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes Up in reverse order.
            migrationBuilder.DropIndex(
                name: "IX_Acc_CallingLog_Uuid",
                schema: "Dbo",
                table: "Acc_CallingLog");

            // Dropping the column discards any Version values written since Up ran.
            migrationBuilder.DropColumn(
                name: "Version",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");
        }
    }
}
