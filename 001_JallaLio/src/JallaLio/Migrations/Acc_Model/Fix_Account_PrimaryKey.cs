/*
 * An Entity Framework Core migration that replaces the Acc_Accounts primary key in the Dbo schema
 * with a composite key on Guid, MoeinGuid and TafsilGuid, and indexes MoeinGuid separately. Down
 * reverts to the two-column key but does not restore deleted rows.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230222054459_Fix_Account_PrimaryKey")]
    public partial class Fix_Account_PrimaryKey : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every row is deleted first, so the new key cannot fail on existing rows.
            migrationBuilder.Sql("Delete From Acc_Accounts");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                schema: "Dbo");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                columns: new[] { "Guid", "MoeinGuid", "TafsilGuid" },
                schema: "Dbo");

            // MoeinGuid is not the leading key column, so the composite key's index does not serve
            // lookups on MoeinGuid alone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Accounts_MoeinGuid",
                table: "Acc_Accounts",
                column: "MoeinGuid",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Accounts_MoeinGuid",
                table: "Acc_Accounts",
                schema: "Dbo");

            // This succeeds only if no two rows share a MoeinGuid and TafsilGuid pair.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_Accounts",
                table: "Acc_Accounts",
                columns: new[] { "MoeinGuid", "TafsilGuid" },
                schema: "Dbo");
        }
    }
}
