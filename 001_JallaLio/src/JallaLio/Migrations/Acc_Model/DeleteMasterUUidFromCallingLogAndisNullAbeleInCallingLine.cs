/*
 * EF Core migration for Acc_ModelContext: Up drops MasterUuid from Dbo.Acc_CallingLog and lets
 * Dbo.Acc_CallingLine.CashierGuid hold null, and Down reverses both changes.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260314111719_DeleteMasterUUidFromCallingLogAndisNullAbeleInCallingLine")]
    public partial class DeleteMasterUUidFromCallingLogAndisNullAbeleInCallingLine : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so running Down later cannot bring
            // them back.
            migrationBuilder.DropColumn(
                name: "MasterUuid",
                schema: "Dbo",
                table: "Acc_CallingLog");

            // Only nullability changes here, and the column stays uniqueidentifier; the old CLR
            // type and store type are passed so the provider can build the ALTER statement.
            migrationBuilder.AlterColumn<Guid>(
                name: "CashierGuid",
                schema: "Dbo",
                table: "Acc_CallingLine",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is re-added as nullable nvarchar(150), so existing rows get null here
            // rather than their former values.
            migrationBuilder.AddColumn<string>(
                name: "MasterUuid",
                schema: "Dbo",
                table: "Acc_CallingLog",
                type: "nvarchar(150)",
                maxLength: 150,
                nullable: true);

            // The NOT NULL constraint on CashierGuid is restored, with uniqueidentifier kept as
            // the stored type.
            migrationBuilder.AlterColumn<Guid>(
                name: "CashierGuid",
                schema: "Dbo",
                table: "Acc_CallingLine",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
}
}
