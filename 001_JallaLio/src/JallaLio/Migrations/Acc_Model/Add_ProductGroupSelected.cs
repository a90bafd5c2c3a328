/*
 * Adds a master/detail pair of tables in the Dbo schema when the migration is applied, and removes
 * them on rollback. Up creates Acc_PrdGroupSelected, tied to an existing Acc_Cashier row. It then
 * creates Acc_PrdGroupSelectedDetails, whose rows point at both that master and an existing
 * Acc_ProductGroup row, and finally indexes each foreign-key column. Down drops the child table
 * first, so no foreign key is left pointing at a dropped table.
 */
#region

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#endregion

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof (Acc_ModelContext))]
    [Migration("20221022143329_Add_ProductGroupSelected")]
    public partial class Add_ProductGroupSelected : Migration
    {
        #region Protected Methods

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only NodeFlag is declared nullable, so every other column is required, including
            // DefaultData, which has no length limit. This table is created first because the
            // details table's foreign key references it.
            migrationBuilder.CreateTable(
                "Acc_PrdGroupSelected",
                table
                    => new { Guid = table.Column<Guid>(), Code = table.Column<string>(maxLength: 50), DefaultData = table.Column<string>(), CashierGuid = table.Column<Guid>(), NodeFlag = table.Column<string>(nullable: true), CreationDate = table.Column<DateTime>("datetime") },
                "Dbo",
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_PrdGroupSelected", x => x.Guid);
                    // No onDelete argument is passed, so the library's default referential action
                    // applies. Acc_Cashier must already exist in Dbo.
                    table.ForeignKey(
                        "FK_Acc_PrdGroupSelected_Acc_Cashier_CashierGuid",
                        x => x.CashierGuid,
                        "Acc_Cashier",
                        "Guid",
                        "Dbo");
                });
            migrationBuilder.CreateTable(
                "Acc_PrdGroupSelectedDetails",
                table
                    => new { Guid = table.Column<Guid>(), MasterGuid = table.Column<Guid>(), ProductCode = table.Column<string>(), GroupGuid = table.Column<Guid>(), CreationDate = table.Column<DateTime>("datetime") },
                "Dbo",
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_PrdGroupSelectedDetails", x => x.Guid);
                    // Acc_ProductGroup must already exist. ProductCode, by contrast, is plain text
                    // with no foreign key behind it.
                    table.ForeignKey(
                        "FK_Acc_PrdGroupSelectedDetails_Acc_ProductGroup_GroupGuid",
                        x => x.GroupGuid,
                        "Acc_ProductGroup",
                        "Guid",
                        "Dbo");
                    table.ForeignKey(
                        "FK_Acc_PrdGroupSelectedDetails_Acc_PrdGroupSelected_MasterGuid",
                        x => x.MasterGuid,
                        "Acc_PrdGroupSelected",
                        "Guid",
                        "Dbo");
                });

            // Each index covers one foreign-key column, so lookups by cashier, group or master row
            // can use an index.
            migrationBuilder.CreateIndex(
                "IX_Acc_PrdGroupSelected_CashierGuid",
                "Acc_PrdGroupSelected",
                "CashierGuid",
                "Dbo");

            migrationBuilder.CreateIndex(
                "IX_Acc_PrdGroupSelectedDetails_GroupGuid",
                "Acc_PrdGroupSelectedDetails",
                "GroupGuid",
                "Dbo");

            migrationBuilder.CreateIndex(
                "IX_Acc_PrdGroupSelectedDetails_MasterGuid",
                "Acc_PrdGroupSelectedDetails",
                "MasterGuid",
                "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The details table goes first, because dropping the master while the MasterGuid
            // foreign key still references it would fail.
            migrationBuilder.DropTable("Acc_PrdGroupSelectedDetails", "Dbo");

            migrationBuilder.DropTable("Acc_PrdGroupSelected", "Dbo");
        }

        #endregion
    }
}
