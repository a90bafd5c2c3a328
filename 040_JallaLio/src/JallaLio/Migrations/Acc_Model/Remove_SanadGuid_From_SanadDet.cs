/*
 * Removes the MasterGuid column from Dbo.Acc_SanadDet along with its index and its foreign key to
 * Acc_Sanad.Guid, and Down restores all three in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210904061544_Remove_SanadGuid_From_SanadDet")]
    public partial class Remove_SanadGuid_From_SanadDet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped first because the column cannot be removed while a
            // constraint still refers to it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SanadDet_Acc_Sanad_MasterGuid",
                schema: "Dbo",
                table: "Acc_SanadDet");

            // The index is dropped before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadDet_MasterGuid",
                schema: "Dbo",
                table: "Acc_SanadDet");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                schema: "Dbo",
                table: "Acc_SanadDet");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows take the given default when it is added
            // back, and values held before Up ran are not restored.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                schema: "Dbo",
                table: "Acc_SanadDet",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadDet_MasterGuid",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "MasterGuid");

            // NoAction makes deleting a still-referenced Acc_Sanad row fail rather than cascade.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadDet_Acc_Sanad_MasterGuid",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "MasterGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Sanad",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
