/*
 * Adds two Guid columns to Acc_Cashier that reference Acc_Moein and Acc_Tafsil. Up adds the
 * columns, fills the required one for existing rows, then indexes and constrains both; Down
 * removes the same objects in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231018102351_Add_Default_FareHesab_to_Cashier")]
    public partial class Add_Default_FareHesab_to_Cashier : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>("FareMoeinGuid", "Acc_Cashier", schema: "Dbo", nullable: false, defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
            // With no WHERE clause, every existing row gets this one Moein Guid and ServerStatus
            // 0. This must run before the foreign key below, because existing values are checked
            // against Acc_Moein when the constraint is created.
            migrationBuilder.Sql("Update Acc_Cashier Set FareMoeinGuid='830f93d1-3bb3-4830-9879-aeff439b7e69', ServerStatus=0", suppressTransaction: false);
            // This column is nullable and not backfilled, so existing cashiers keep null here,
            // which the foreign key allows.
            migrationBuilder.AddColumn<Guid>("FareTafsilGuid", "Acc_Cashier", schema: "Dbo", nullable: true, defaultValue: (object)null);

            migrationBuilder.CreateIndex("IX_Acc_Cashier_FareMoeinGuid", "Acc_Cashier", "FareMoeinGuid", "Dbo");
            migrationBuilder.CreateIndex("IX_Acc_Cashier_FareTafsilGuid", "Acc_Cashier", "FareTafsilGuid", "Dbo");

            migrationBuilder.AddForeignKey("FK_Acc_Cashier_Acc_Moein_FareMoeinGuid", "Acc_Cashier", "FareMoeinGuid", "Acc_Moein", "Dbo", "Dbo", "Guid");
            migrationBuilder.AddForeignKey("FK_Acc_Cashier_Acc_Tafsil_FareTafsilGuid", "Acc_Cashier", "FareTafsilGuid", "Acc_Tafsil", "Dbo", "Dbo", "Guid");

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraints and indexes go first because a column cannot be dropped while a
            // foreign key or index still uses it.
            migrationBuilder.DropForeignKey("FK_Acc_Cashier_Acc_Moein_FareMoeinGuid", "Acc_Cashier", "Dbo");
            migrationBuilder.DropForeignKey("FK_Acc_Cashier_Acc_Tafsil_FareTafsilGuid", "Acc_Cashier", "Dbo");

            migrationBuilder.DropIndex("IX_Acc_Cashier_FareMoeinGuid", "Acc_Cashier", "Dbo");
            migrationBuilder.DropIndex("IX_Acc_Cashier_FareTafsilGuid", "Acc_Cashier", "Dbo");

            migrationBuilder.DropColumn("FareMoeinGuid", "Acc_Cashier", "Dbo");
            migrationBuilder.DropColumn("FareTafsilGuid", "Acc_Cashier", "Dbo");
        }
    }
}
