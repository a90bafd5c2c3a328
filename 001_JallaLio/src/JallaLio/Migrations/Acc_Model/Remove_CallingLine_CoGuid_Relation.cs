/*
 * Removes the foreign key from Acc_CallingLog.CoGuid to Acc_CallingLine.Guid and its index, and
 * Down restores both. The CoGuid column and its values stay in place in both directions.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240120061734_Remove_CallingLine_CoGuid_Relation")]
    public partial class Remove_CallingLine_CoGuid_Relation : Migration
    {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first, because some providers refuse to drop an index that a
            // foreign key still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CallingLog_Acc_CallingLine_CoGuid",
                table: "Acc_CallingLog",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CallingLog_CoGuid",
                table: "Acc_CallingLog",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down runs the steps of Up in reverse, so the index exists again before the key is
            // added.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CallingLog_CoGuid",
                table: "Acc_CallingLog",
                column: "CoGuid",
                schema: "Dbo");

            // Re-adding the key fails if any CoGuid value no longer matches a Guid in
            // Acc_CallingLine. NoAction then blocks deleting or re-keying a CallingLine row that
            // logs still reference.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CallingLog_Acc_CallingLine_CoGuid",
                table: "Acc_CallingLog",
                column: "CoGuid",
                principalTable: "Acc_CallingLine",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);
        }
    }
}
