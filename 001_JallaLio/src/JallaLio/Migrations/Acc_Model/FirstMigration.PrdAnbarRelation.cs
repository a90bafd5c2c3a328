/*
 * Creates a link table between products and depots when this migration is applied. Each row pairs
 * one product id with one depot id.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210410121720_FirstMigration")]
    public partial class FirstMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable because together they form the primary key.
            migrationBuilder.CreateTable("Acc_PrdAnbarRelation", table => new
             {
                 PrdGuid = table.Column<Guid>(nullable: false),
                 AnbarGuid = table.Column<Guid>(nullable: false)
             },
             constraints: table =>
             {
                 // The composite key allows a given product and depot pair to be stored at most
                 // once.
                 table.PrimaryKey("PK_Acc_PrdAnbarRelation", x => new { x.PrdGuid, x.AnbarGuid });
                 // The referenced tables must already exist in the "Dbo" schema, each with a Guid
                 // column, before this table is created.
                 table.ForeignKey("FK_Acc_PrdAnbarRelation_Acc_Depot_AnbarGuid", x => x.AnbarGuid, "Acc_Depot", "Guid", "Dbo");
                 table.ForeignKey("FK_Acc_PrdAnbarRelation_Acc_Product_PrdGuid", x => x.PrdGuid, "Acc_Product", "Guid", "Dbo");
             });
        }
    }
}
