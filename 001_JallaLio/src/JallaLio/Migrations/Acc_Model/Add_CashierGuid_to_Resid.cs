/*
 * Evolves the accounting database schema as an Entity Framework Core migration, giving each
 * Dbo.Acc_Resid row an optional link to a cashier in Dbo.Acc_Cashier. Up adds the column, indexes
 * it and adds the foreign key; Down removes them in reverse order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221123093920_Add_CashierGuid_to_Resid")]
    public partial class Add_CashierGuid_to_Resid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing receipt rows stay valid with a null cashier and no default
            // value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "CashierGuid",
                schema: "Dbo",
                table: "Acc_Resid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Resid_CashierGuid",
                schema: "Dbo",
                table: "Acc_Resid",
                column: "CashierGuid");

            // NoAction makes the database reject deleting a cashier still referenced here, rather
            // than cascading or nulling the link.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Resid_Acc_Cashier_CashierGuid",
                schema: "Dbo",
                table: "Acc_Resid",
                column: "CashierGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Cashier",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key is dropped before the index and column because it depends on the column.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Resid_Acc_Cashier_CashierGuid",
                schema: "Dbo",
                table: "Acc_Resid");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Resid_CashierGuid",
                schema: "Dbo",
                table: "Acc_Resid");

            // Any stored cashier links are lost when this column is dropped.
            migrationBuilder.DropColumn(
                name: "CashierGuid",
                schema: "Dbo",
                table: "Acc_Resid");
        }
    }
}
