/*
 * EF Core migration that gives Dbo.Acc_Customer an optional link to Dbo.Acc_VisitorArea through a
 * new AreaGuid column, which is indexed and constrained by a foreign key to the area's Guid. Down
 * undoes the steps of Up in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220305081426_Add_AreaGuid_To_Customer")]
    public partial class Add_AreaGuid_To_Customer : Migration
    {
        /// <summary>
        /// The column is added first because both the index and the foreign key refer to it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable lets existing customer rows take null without a default value or backfill,
            // and a null foreign key value satisfies the constraint.
            migrationBuilder.AddColumn<Guid>(
                name: "AreaGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_AreaGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                column: "AreaGuid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Customer_Acc_VisitorArea_AreaGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                column: "AreaGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_VisitorArea",
                principalColumn: "Guid");
        }

        /// <summary>
        /// The constraint and index depend on AreaGuid, so they are dropped before the column
        /// itself.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Customer_Acc_VisitorArea_AreaGuid",
                schema: "Dbo",
                table: "Acc_Customer");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_AreaGuid",
                schema: "Dbo",
                table: "Acc_Customer");

            migrationBuilder.DropColumn(
                name: "AreaGuid",
                schema: "Dbo",
                table: "Acc_Customer");
        }
    }
}
