/*
 * Repoints the foreign key on Dbo.Acc_AbadDet.MasterGuid from Acc_OrderDetail.Guid to
 * Acc_OrderAbad.Guid, and Down restores the previous reference. The attributes tie the migration
 * to Acc_ModelContext, and EF Core runs Up when migrating forward and Down when rolling back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20230509083926_Fix_Abad_Relation")]
public partial class Fix_Abad_Relation : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The old constraint is dropped first so that MasterGuid references only one parent table
        // at a time.
        migrationBuilder.DropForeignKey(
            name: "FK_Acc_AbadDet_Acc_OrderDetail_MasterGuid",
            table: "Acc_AbadDet",
            schema: "Dbo");

        // Creating this constraint fails if any existing non-null MasterGuid has no matching Guid
        // in Acc_OrderAbad.
        migrationBuilder.AddForeignKey(
            name: "FK_Acc_AbadDet_Acc_OrderAbad_MasterGuid",
            table: "Acc_AbadDet",
            column: "MasterGuid",
            principalTable: "Acc_OrderAbad",
            schema: "Dbo",
            principalSchema: "Dbo",
            principalColumn: "Guid");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Down undoes Up in reverse order: it drops the new key, then recreates the old one.
        migrationBuilder.DropForeignKey(
            name: "FK_Acc_AbadDet_Acc_OrderAbad_MasterGuid",
            table: "Acc_AbadDet",
            schema: "Dbo");

        // The same data rule applies in reverse, so every non-null MasterGuid must match a Guid in
        // Acc_OrderDetail.
        migrationBuilder.AddForeignKey(
            name: "FK_Acc_AbadDet_Acc_OrderDetail_MasterGuid",
            table: "Acc_AbadDet",
            column: "MasterGuid",
            principalTable: "Acc_OrderDetail",
            schema: "Dbo",
            principalSchema: "Dbo",
            principalColumn: "Guid");
    }
}
