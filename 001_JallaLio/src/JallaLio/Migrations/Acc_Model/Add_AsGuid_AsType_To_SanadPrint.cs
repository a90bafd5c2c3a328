/*
 * EF Core migration that adds two required columns, AsGuid and AsType, to Dbo.Acc_SanadPrint, and
 * drops them again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
	[DbContext(typeof(Model.Acc_ModelContext))]
	[Migration("20211010080859_Add_AsGuid_AsType_To_SanadPrint")]
	public partial class Add_AsGuid_AsType_To_SanadPrint : Migration
	{
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Existing rows get Guid.Empty, because a non-nullable column needs a value for them.
			migrationBuilder.AddColumn<Guid>("AsGuid", "Acc_SanadPrint", schema: "Dbo", nullable: false, defaultValue: Guid.Empty);

			// Existing rows are filled with 0.
			migrationBuilder.AddColumn<short>("AsType", "Acc_SanadPrint", schema: "Dbo", nullable: false, defaultValue: (short)0);
		}

		protected override void Down(MigrationBuilder migrationBuilder)
		{
			// Rolling back loses any values stored in both columns.
			migrationBuilder.DropColumn("AsGuid", "Acc_SanadPrint", "Dbo");

			migrationBuilder.DropColumn("AsType", "Acc_SanadPrint", "Dbo");
		}
	}
}
