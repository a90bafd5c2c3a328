/*
 * Schema migration that adds a non-null Type column to Acc_PrdAnbarGardani, sets every existing
 * row to type 2, and adds a non-null Status flag to Acc_LastPrice; Down drops both columns again.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230329063009_Add_Type_to_AnbarGardani")]
    public class Add_Type_to_AnbarGardani : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<short>(
                    "Type",
                    "Acc_PrdAnbarGardani",
                    schema: "Dbo",
                    nullable: false,
                    defaultValue: (short)0
                );
            // This must follow the AddColumn so the column exists; existing rows first receive the
            // default 0 and are then all overwritten with 2.
            migrationBuilder.Sql(@"Update Acc_PrdAnbarGardani Set Type=2");

            // Existing Acc_LastPrice rows get Status false through the default.
            migrationBuilder.AddColumn<bool>(
                   "Status",
                   "Acc_LastPrice",
                   schema: "Dbo",
                   nullable: false,
                   defaultValue: false
               );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping Type loses its stored values, so running Up again resets every row to 2.
            migrationBuilder.DropColumn(
                "Type",
                "Acc_PrdAnbarGardani",
                "Dbo");

            migrationBuilder.DropColumn(
                "Status",
                "Acc_LastPrice",
                "Dbo");

        }
    }
}
