/*
 * Moves the Message and StatusId columns in the Dbo schema from Acc_CallingLogDetail to
 * Acc_CallingLog as an EF Core migration for Acc_ModelContext, and Down moves them back. The
 * columns are dropped and re-added, not copied, so their stored values are lost in either
 * direction.
 */
#region

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#endregion

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20250812103207_AddMessageInCallingLogAndDeleteFromCallingLogDetail")]
public partial class AddMessageInCallingLogAndDeleteFromCallingLogDetail : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Dropping removes any detail-level messages outright; nothing carries them over to the
        // parent log table.
        migrationBuilder.DropColumn(
            name: "Message",
            table: "Acc_CallingLogDetail",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "StatusId",
            table: "Acc_CallingLogDetail",
            schema: "Dbo");

        migrationBuilder.AddColumn<string>(
            name: "Message",
            table: "Acc_CallingLog",
            schema: "Dbo",
            nullable: true);

        // StatusId is non-nullable, so existing Acc_CallingLog rows are filled with 0 when the
        // column is added.
        migrationBuilder.AddColumn<short>(
            name: "StatusId",
            table: "Acc_CallingLog",
            schema: "Dbo",
            nullable: false,
            defaultValue: (short)0);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Down first drops the parent columns, discarding any data written there since Up ran.
        migrationBuilder.DropColumn(
            name: "Message",
            table: "Acc_CallingLog",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "StatusId",
            table: "Acc_CallingLog",
            schema: "Dbo");

        // Store types are stated here, while Up leaves them to the provider's default mapping.
        migrationBuilder.AddColumn<string>(
            name: "Message",
            table: "Acc_CallingLogDetail",
            schema: "Dbo",
            type: "nvarchar(max)",
            nullable: true);

        // Restored detail rows all get StatusId 0, not their earlier values.
        migrationBuilder.AddColumn<short>(
            name: "StatusId",
            table: "Acc_CallingLogDetail",
            schema: "Dbo",
            type: "smallint",
            nullable: false,
            defaultValue: (short)0);
    }
}
