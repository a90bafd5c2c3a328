/*
 * EF Core migration that adds a non-nullable integer Ordinal column to the Dbo.Acc_SanadDet table,
 * and drops it again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221002120700_addColOrdinalToSanadDet")]
	public partial class addColOrdinalToSanadDet : Migration
	{
		#region Methods
        protected override void Up( MigrationBuilder migrationBuilder )
        {
            // The default of 0 fills rows already in the table, since the column allows no nulls.
            migrationBuilder.AddColumn<int>(name: "Ordinal", table: "Acc_SanadDet", schema: "Dbo", nullable: false, defaultValue: 0);
        }
        protected override void Down( MigrationBuilder migrationBuilder )
        {
            // Dropping the column loses every Ordinal value stored since Up ran.
            migrationBuilder.DropColumn(name: "Ordinal", table: "Acc_SanadDet", schema: "Dbo");
        }
        #endregion
    }
}
