/*
 * Adds a required smallint Ordinal column to the Dbo.Acc_Kardex table, and Down drops it again.
 */
#pragma warning disable CS1591
#pragma warning disable CS1570

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20220228130306_Add_Ordinal_To_Kardex")]
    public partial class Add_Ordinal_To_Kardex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0, since a non-nullable column added to a populated table
            // needs a default value.
            migrationBuilder.AddColumn<short>("Ordinal", "Acc_Kardex", schema: "Dbo", nullable: false, defaultValue: (short)0);
        }

        protected override
                void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored Ordinal values are lost.
            migrationBuilder.DropColumn("Ordinal", "Acc_Kardex", "Dbo");
        }
    }
}
