/*
 * Entity Framework Core migration that adds a required int Ordinal column to Acc_OrderDetail and a
 * required short System column to Acc_CashiersLog, both in schema Dbo; Down drops both columns
 * again.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220105073251_Add_Ordinal_to_OrderDetail")]
    public partial class Add_Ordinal_to_OrderDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills rows that already exist, so a non-nullable column can be
            // added to a populated table.
            migrationBuilder.AddColumn<int>(name: "Ordinal", table: "Acc_OrderDetail", schema: "Dbo", nullable: false, defaultValue: 0);

            // The cast makes the boxed default a short, matching the column type.
            migrationBuilder.AddColumn<short>(name: "System", table: "Acc_CashiersLog", schema: "Dbo", nullable: false, defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards their values, so running Up again resets them to 0.
            migrationBuilder.DropColumn(name: "Ordinal", table: "Acc_OrderDetail", schema: "Dbo");

            migrationBuilder.DropColumn(name: "System", table: "Acc_CashiersLog", schema: "Dbo");
        }
    }
}
