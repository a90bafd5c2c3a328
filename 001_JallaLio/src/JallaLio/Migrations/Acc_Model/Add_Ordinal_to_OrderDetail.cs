/*
 * Adds, and on rollback removes, two required columns in the Dbo schema: Ordinal on
 * Acc_OrderDetail and System on Acc_CashiersLog. EF Core runs Up when applying this migration and
 * Down when reverting it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Data.SqlClient.Server;
using JallaLio.Model;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220105073251_Add_Ordinal_to_OrderDetail")]
    public partial class Add_Ordinal_to_OrderDetail : Migration
    {
        #region Up
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills the new non-nullable column on rows that already exist.
            migrationBuilder.AddColumn<Int32>(name: "Ordinal", table: "Acc_OrderDetail", nullable: false, defaultValue: 0, schema: "Dbo");
            // The default is cast to Int16 so it matches the column type.
            migrationBuilder.AddColumn<System.Int16>(name: "System", table: "Acc_CashiersLog", nullable: false, defaultValue: (System.Int16)0, schema: "Dbo");
        }
        #endregion

        #region Down
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them.
            migrationBuilder.DropColumn(name: "Ordinal", table: "Acc_OrderDetail", schema: "Dbo");
            migrationBuilder.DropColumn(name: "System", table: "Acc_CashiersLog", schema: "Dbo");
        }
        #endregion
    }
}
