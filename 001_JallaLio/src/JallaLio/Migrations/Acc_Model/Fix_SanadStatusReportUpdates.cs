/*
 * Moves the sanad status-report update records from table SanadStatusReportUpdates to
 * Acc_SanadStatusReportUpdates in the Dbo schema. It also renames the table's indexes, primary key
 * and both foreign keys so their names carry the new prefix. Up and Down run the same steps in the
 * same order with the old and new names swapped. Constraints are dropped before the rename and
 * re-created after it, so rows are carried over rather than rebuilt.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;
    using JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231115101325_Fix_SanadStatusReportUpdates")]
    public partial class Fix_SanadStatusReportUpdates : Migration
    {
        /// <summary>
        /// Each constraint here is named with the table's old name, so it is dropped and then
        /// re-created under a name that uses the new table name.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            #region CashingManagment
            // Foreign keys go first because dropping the primary key while they are in place would
            // fail on SQL Server.
            migrationBuilder.DropForeignKey(
               name: "FK_SanadStatusReportUpdates_Acc_Cashier_CashierGuid",
               table: "SanadStatusReportUpdates",
               schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_SanadStatusReportUpdates_Acc_SanadStatusReport_StatusId",
                table: "SanadStatusReportUpdates",
                schema: "Dbo");

            // The primary key is dropped only after both foreign keys on this table are gone.
            migrationBuilder.DropPrimaryKey(
                name: "PK_SanadStatusReportUpdates",
                table: "SanadStatusReportUpdates",
                schema: "Dbo");

            // A rename keeps the existing rows and column data, where dropping and re-creating the
            // table would lose them.
            migrationBuilder.RenameTable(
                name: "SanadStatusReportUpdates",
                schema: "Dbo",
                newName: "Acc_SanadStatusReportUpdates",
                newSchema: "Dbo");

            // On SQL Server a table rename leaves index names untouched, so each index is renamed
            // explicitly. These calls use the new table name because the rename has already run.
            migrationBuilder.RenameIndex(
                name: "IX_SanadStatusReportUpdates_StatusId",
                schema: "Dbo",
                table: "Acc_SanadStatusReportUpdates",
                newName: "IX_Acc_SanadStatusReportUpdates_StatusId");

            migrationBuilder.RenameIndex(
                name: "IX_SanadStatusReportUpdates_CashierGuid",
                schema: "Dbo",
                table: "Acc_SanadStatusReportUpdates",
                newName: "IX_Acc_SanadStatusReportUpdates_CashierGuid");

            // The key is re-created on the same Guid column and stays nonclustered, so only its
            // name changes from the old key.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_SanadStatusReportUpdates",
                schema: "Dbo",
                table: "Acc_SanadStatusReportUpdates",
                column: "Guid")
                .Annotation("SqlServer:Clustered", false);

            // With NoAction, deleting or re-keying a cashier that these rows still reference is
            // rejected rather than cascaded.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadStatusReportUpdates_Acc_Cashier_CashierGuid",
                schema: "Dbo",
                table: "Acc_SanadStatusReportUpdates",
                column: "CashierGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Cashier",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            // Links StatusId to Acc_SanadStatusReport.Id. As with the cashier key, NoAction blocks
            // deleting or changing a status that rows still use.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadStatusReportUpdates_Acc_SanadStatusReport_StatusId",
                schema: "Dbo",
                table: "Acc_SanadStatusReportUpdates",
                column: "StatusId",
                principalSchema: "Dbo",
                principalTable: "Acc_SanadStatusReport",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
            #endregion
        }

        /// <summary>
        /// Reverses Up by dropping the prefixed constraints, renaming the table back, then
        /// restoring the original names.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            #region CashingManagment
            // These foreign key names must match the ones Up created, or the drop fails and the
            // rollback stops here.
            migrationBuilder.DropForeignKey(
               name: "FK_Acc_SanadStatusReportUpdates_Acc_Cashier_CashierGuid",
               table: "Acc_SanadStatusReportUpdates",
               schema: "Dbo");

            migrationBuilder.DropForeignKey(
               name: "FK_Acc_SanadStatusReportUpdates_Acc_SanadStatusReport_StatusId",
               table: "Acc_SanadStatusReportUpdates",
               schema: "Dbo");

            // This runs after both foreign keys are dropped, for the same reason as in Up.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_SanadStatusReportUpdates",
                table: "Acc_SanadStatusReportUpdates",
                schema: "Dbo");

            // Table and schema names are the reverse of the Up rename, so a Down run straight
            // after Up leaves the table as it was before.
            migrationBuilder.RenameTable(
                name: "Acc_SanadStatusReportUpdates",
                schema: "Dbo",
                newName: "SanadStatusReportUpdates",
                newSchema: "Dbo");

            // The table argument is the old name, because the table has already been renamed back
            // at this point.
            migrationBuilder.RenameIndex(
                name: "IX_Acc_SanadStatusReportUpdates_StatusId",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                newName: "IX_SanadStatusReportUpdates_StatusId");

            migrationBuilder.RenameIndex(
                name: "IX_Acc_SanadStatusReportUpdates_CashierGuid",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                newName: "IX_SanadStatusReportUpdates_CashierGuid");

            // The key returns to its old name and stays nonclustered on Guid.
            migrationBuilder.AddPrimaryKey(
                name: "PK_SanadStatusReportUpdates",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                column: "Guid")
                .Annotation("SqlServer:Clustered", false);

            // This restores the original cashier foreign key name with the same NoAction rules
            // that Up used.
            migrationBuilder.AddForeignKey(
                name: "FK_SanadStatusReportUpdates_Acc_Cashier_CashierGuid",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                column: "CashierGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Cashier",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            // This restores the original status foreign key name, which completes the rollback.
            migrationBuilder.AddForeignKey(
                name: "FK_SanadStatusReportUpdates_Acc_SanadStatusReport_StatusId",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                column: "StatusId",
                principalSchema: "Dbo",
                principalTable: "Acc_SanadStatusReport",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
            #endregion
        }
    }
}
