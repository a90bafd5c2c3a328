/*
 * An Entity Framework Core migration that removes the optional MoeinGuid link from Dbo.Acc_Vam to
 * Dbo.Acc_Moein, and restores it on rollback. Up drops the foreign key, then the index, then the
 * column; Down rebuilds them in the reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241217062017_Remove_Moein_from_Vam")]
    public partial class Remove_Moein_from_Vam : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint and index depend on MoeinGuid, so they must go before the column can
            // be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Vam_Acc_Moein_MoeinGuid",
                table: "Acc_Vam",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Vam_MoeinGuid",
                table: "Acc_Vam",
                schema: "Dbo");

            // Any stored MoeinGuid values are lost here; Down recreates the column empty.
            migrationBuilder.DropColumn(
                name: "MoeinGuid",
                table: "Acc_Vam",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Acc_Vam rows get null instead of needing a value when the
            // column returns.
            migrationBuilder.AddColumn<Guid>(
                name: "MoeinGuid",
                table: "Acc_Vam",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Vam_MoeinGuid",
                table: "Acc_Vam",
                column: "MoeinGuid",
                schema: "Dbo");

            // Restrict blocks deleting an Acc_Moein row while any Acc_Vam row still references it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Vam_Acc_Moein_MoeinGuid",
                table: "Acc_Vam",
                column: "MoeinGuid",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                principalSchema: "Dbo",
                schema: "Dbo",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
