/*
 * Moves user settings from Acc_UserAcc onto matching Acc_Cashier rows, then drops the Settings
 * column; Down restores only the empty column.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240222063419_Remove_Setting_from_UserAcc")]
    public partial class Remove_Setting_from_UserAcc : Migration
    {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // Copies only non-empty user settings into cashier rows whose Setting is null or
            // empty, matched by UserGuid, so existing cashier settings are kept.
            migrationBuilder.Sql(@"UPDATE Acc_Cashier
SET Setting = X.Settings
FROM ( 
		SELECT Settings,Guid 
		FROM Acc_UserAcc 
	 ) AS X
where Acc_Cashier.UserGuid=X.Guid
and ISNULL(X.Settings,'')<>''
and ISNULL(Acc_Cashier.Setting,'')=''");
            // Runs after the copy, because the UPDATE reads this column.
            migrationBuilder.DropColumn(
                name: "Settings",
                table: "Acc_UserAcc",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Re-adds the column as nullable but without data.
            migrationBuilder.AddColumn<string>(
                name: "Settings",
                table: "Acc_UserAcc",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);
        }
    }
}
