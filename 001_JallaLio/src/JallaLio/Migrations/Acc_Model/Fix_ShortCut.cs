/*
 * Switches the Acc_ShortCut to Acc_Cashier foreign key on CashierGuid to cascade deletes; Down
 * restores it without a delete action.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
	[DbContext(typeof(Model.Acc_ModelContext))]
	[Migration("20230907105405_Fix_ShortCut")]
	public partial class Fix_ShortCut: Migration
	{
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// The constraint keeps its name, so it must be dropped before being re-added with the
			// new delete rule.
			migrationBuilder.DropForeignKey(name: "FK_Acc_ShortCut_Acc_Cashier_CashierGuid", table: "Acc_ShortCut", schema: "Dbo");
			// With Cascade, deleting a cashier row also deletes every shortcut whose CashierGuid
			// points to it.
			migrationBuilder.AddForeignKey(name: "FK_Acc_ShortCut_Acc_Cashier_CashierGuid", table: "Acc_ShortCut", column: "CashierGuid", principalTable: "Acc_Cashier", principalSchema: "Dbo", principalColumn: "Guid", onDelete: ReferentialAction.Cascade, schema: "Dbo");
		}

		protected override void Down(MigrationBuilder migrationBuilder)
		{
			migrationBuilder.DropForeignKey(name: "FK_Acc_ShortCut_Acc_Cashier_CashierGuid", table: "Acc_ShortCut", schema: "Dbo");
			// No onDelete is passed, so the library's default referential action applies.
			migrationBuilder.AddForeignKey(name: "FK_Acc_ShortCut_Acc_Cashier_CashierGuid", table: "Acc_ShortCut", column: "CashierGuid", principalTable: "Acc_Cashier", principalSchema: "Dbo", principalColumn: "Guid", schema: "Dbo");
		}
	}
}
