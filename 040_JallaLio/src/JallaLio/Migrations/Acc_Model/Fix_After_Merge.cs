/*
 * Changes the foreign keys on the CashierGuid column of Dbo.Acc_CashiersLog. Up removes the link
 * to Acc_Sanad and rebuilds the Acc_Cashier link with cascading delete. Down reverses this,
 * restoring both links without cascade.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221013082101_Fix_After_Merge")]
    public partial class Fix_After_Merge : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This is dropped before being added again because adding a constraint under the same
            // name would fail while the old one still exists.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CashiersLog_Acc_Cashier_CashierGuid",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // Once this is dropped, CashierGuid values no longer need a matching Acc_Sanad row.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CashiersLog_Acc_Sanad_CashierGuid",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // With cascade, deleting a cashier also deletes its log rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CashiersLog_Acc_Cashier_CashierGuid",
                table: "Acc_CashiersLog",
                column: "CashierGuid",
                principalTable: "Acc_Cashier",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.Cascade,
                onUpdate: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CashiersLog_Acc_Cashier_CashierGuid",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CashiersLog_Acc_Cashier_CashierGuid",
                table: "Acc_CashiersLog",
                column: "CashierGuid",
                principalTable: "Acc_Cashier",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // After this, each non-null CashierGuid must match rows in both Acc_Cashier and
            // Acc_Sanad.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CashiersLog_Acc_Sanad_CashierGuid",
                table: "Acc_CashiersLog",
                column: "CashierGuid",
                principalTable: "Acc_Sanad",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }
    }
}
