/*
 * Moves the link between call logs and their detail rows from Guid columns to text ids: Up makes
 * Acc_CallingLog.Uuid the primary key and ties Acc_CallingLogDetail.LinkedId to it, dropping the
 * Guid and MasterGuid columns, and Down restores the Guid key and rebuilds MasterGuid from
 * LinkedId. In both directions the steps go foreign key, index and primary key down first, then
 * column changes, then data fill, then key, index and foreign key back up.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250630102416_DeleteGuidFromCallingLogAndDetaile")]
    public partial class DeleteGuidFromCallingLogAndDetaile : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Must run before the Guid column is dropped and Uuid becomes NOT NULL: a row whose
            // Uuid is NULL or '' gets its Guid as text, and rows that already have a Uuid keep it.
            // The primary key built later still needs every Uuid to be unique.
            migrationBuilder.Sql("Update Acc_CallingLog set Uuid = CAST(Guid as nvarchar(150)) where ISNULL(Uuid,'')=''");

            // The foreign key depends on the primary key, so it goes first; the index on
            // MasterGuid must go before that column can be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CallingLogDetail_Acc_CallingLog_MasterGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CallingLogDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");

            // A column inside a primary key cannot be dropped, so the key on Guid is removed
            // before Guid itself.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_CallingLog",
                schema: "Dbo",
                table: "Acc_CallingLog");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");

            migrationBuilder.DropColumn(
                name: "Guid",
                schema: "Dbo",
                table: "Acc_CallingLog");

            // Narrowing from 500 to 150 makes LinkedId the same type as Uuid, which the foreign
            // key needs. Any stored value longer than 150 characters makes this step fail.
            migrationBuilder.AlterColumn<string>(
                name: "LinkedId",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                maxLength: 150,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(500)",
                oldMaxLength: 500,
                oldNullable: true);

            // Primary key columns must be NOT NULL; this only succeeds because the update at the
            // top already filled empty Uuid values.
            migrationBuilder.AlterColumn<string>(
                name: "Uuid",
                schema: "Dbo",
                table: "Acc_CallingLog",
                maxLength: 150,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(150)",
                oldMaxLength: 150,
                oldNullable: true);

            // Nonclustered, so the table's physical row order is not set by the text key.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_CallingLog",
                schema: "Dbo",
                table: "Acc_CallingLog",
                column: "Uuid")
                .Annotation("SqlServer:Clustered", false);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_CallingLogDetail_LinkedId",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                column: "LinkedId");

            // SQL Server checks existing rows here, so each non-null LinkedId must match a Uuid.
            // NoAction blocks deleting a call that still has detail rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CallingLogDetail_Acc_CallingLog_LinkedId",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                column: "LinkedId",
                principalSchema: "Dbo",
                principalTable: "Acc_CallingLog",
                principalColumn: "Uuid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes the Up steps in reverse order, removing the dependent foreign key and index
            // before the primary key.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CallingLogDetail_Acc_CallingLog_LinkedId",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CallingLogDetail_LinkedId",
                schema: "Dbo",
                table: "Acc_CallingLogDetail");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_CallingLog",
                schema: "Dbo",
                table: "Acc_CallingLog");

            // Widens LinkedId back to nvarchar(500); no data is lost in this direction.
            migrationBuilder.AlterColumn<string>(
                name: "LinkedId",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 150,
                oldNullable: true);

            // Existing detail rows get the column default here; the join update below replaces it
            // for rows whose LinkedId matches a call.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Allowed only because the primary key on Uuid was dropped above.
            migrationBuilder.AlterColumn<string>(
                name: "Uuid",
                schema: "Dbo",
                table: "Acc_CallingLog",
                type: "nvarchar(150)",
                maxLength: 150,
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 150);

            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                schema: "Dbo",
                table: "Acc_CallingLog",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Each call gets its own Guid so the primary key can be created, and detail rows take
            // the Guid of the call their LinkedId points to.
            migrationBuilder.Sql("Update Acc_CallingLog set Guid = NEWID()");
            migrationBuilder.Sql("Update d set d.MasterGuid = c.Guid from Acc_CallingLogDetail d inner join Acc_CallingLog c on d.LinkedId = c.Uuid");

            // Needs unique Guid values, which the NEWID update above supplies for every row.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_CallingLog",
                schema: "Dbo",
                table: "Acc_CallingLog",
                column: "Guid")
                .Annotation("SqlServer:Clustered", false);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_CallingLogDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                column: "MasterGuid");

            // Detail rows that the join update did not match still hold the default MasterGuid,
            // and this foreign key can only be created if every MasterGuid matches a call's Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CallingLogDetail_Acc_CallingLog_MasterGuid",
                schema: "Dbo",
                table: "Acc_CallingLogDetail",
                column: "MasterGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_CallingLog",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
