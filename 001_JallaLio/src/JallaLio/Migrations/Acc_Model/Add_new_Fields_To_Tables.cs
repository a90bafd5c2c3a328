/*
 * Reshapes tables in the Dbo schema. It drops Status from Acc_ViewCheckSh and HType from
 * Acc_AghsatShakhsi, adds smallint Source columns to Acc_Pardakht and Acc_AghsatShakhsi and a
 * ChangeStatus column to Acc_AghsatShakhsi, and links Acc_UserAcc.CusGuid to Acc_Tafsil.Guid
 * through an index and a foreign key. Entity Framework Core runs Up to apply this to
 * Acc_ModelContext's database and Down to revert it, which undoes Up's steps in reverse.
 */
#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211225102450_Add_new_Fields_To_Tables")]
    public partial class Add_new_Fields_To_Tables : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Status",
                table: "Acc_ViewCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo");

            // The new columns are non-nullable, so every existing row is filled with 0.
            migrationBuilder.AddColumn<short>(
                name: "Source",
                table: "Acc_Pardakht",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "ChangeStatus",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "Source",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);


            // The index is created before the foreign key, and Down drops them in the opposite
            // order.
            migrationBuilder.CreateIndex(
            name: "IX_Acc_UserAcc_CusGuid",
            schema: "Dbo",
            table: "Acc_UserAcc",
            column: "CusGuid");

            // This must run before AddForeignKey, because the new key is checked against existing
            // rows. Null CusGuid values are exempt from that check.
            migrationBuilder.Sql("update Acc_UserAcc set CusGuid=null where CusGuid='00000000-0000-0000-0000-000000000000'");

            // With NoAction, deleting or rekeying an Acc_Tafsil row that is still referenced by
            // CusGuid fails instead of cascading.
            migrationBuilder.AddForeignKey(
             name: "FK_Acc_UserAcc_Acc_Tafsil_CusGuid",
             schema: "Dbo",
             table: "Acc_UserAcc",
             column: "CusGuid",
             principalSchema: "Dbo",
             principalTable: "Acc_Tafsil",
             principalColumn: "Guid",
             onDelete: ReferentialAction.NoAction,
             onUpdate: ReferentialAction.NoAction
             );

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // The foreign key is dropped first because it depends on the CusGuid index being
            // removed next.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_UserAcc_Acc_Tafsil_CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropIndex(
                name: "IX_Acc_UserAcc_CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "Source",
                table: "Acc_Pardakht",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ChangeStatus",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Source",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo");

         
            // The dropped columns come back with every row set to 0, so their earlier values are
            // not restored. CusGuid values that Up set to null also stay null.
            migrationBuilder.AddColumn<short>(
                name: "Status",
                table: "Acc_ViewCheckSh",
                schema: "Dbo",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);
        }
    }
}
