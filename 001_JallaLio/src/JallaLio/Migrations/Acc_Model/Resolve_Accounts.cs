/*
 * Reshapes the key of the Dbo.Acc_Accounts table. Up narrows the primary key from Guid, MoeinGuid
 * and TafsilGuid to just MoeinGuid and TafsilGuid, and keeps Guid distinct through a unique index.
 * Down restores the three-column key and the MoeinGuid index.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230330102255_Resolve_Accounts")]
    public partial class Resolve_Accounts : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old key has to go first because the new key reuses the name PK_Acc_Accounts.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Accounts_MoeinGuid",
                table: "Acc_Accounts",
                schema: "Dbo");

            // This fails if existing rows share a MoeinGuid and TafsilGuid pair, since Guid no
            // longer tells them apart.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                columns: new[] { "MoeinGuid", "TafsilGuid" },
                schema: "Dbo");

            // Guid leaves the key, so its uniqueness is enforced here instead, and duplicate Guid
            // values make this step fail.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Accounts_Guid",
                table: "Acc_Accounts",
                column: "Guid",
                schema: "Dbo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Accounts_Guid",
                table: "Acc_Accounts",
                schema: "Dbo");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                columns: new[] { "Guid", "MoeinGuid", "TafsilGuid" },
                schema: "Dbo");

            // The index is recreated without unique, so repeated MoeinGuid values are allowed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Accounts_MoeinGuid",
                table: "Acc_Accounts",
                column: "MoeinGuid",
                schema: "Dbo");
        }
    }
}
