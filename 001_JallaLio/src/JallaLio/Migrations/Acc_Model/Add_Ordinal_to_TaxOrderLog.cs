/*
 * Adds a nullable BaseTaxOrderId text column and a required Ordinal number column to
 * Dbo.Acc_TaxOrderLog, and drops both again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
	[DbContext(typeof(Acc_ModelContext))]
	[Migration("20240610095855_Add_Ordinal_to_TaxOrderLog")]
	public partial class Add_Ordinal_to_TaxOrderLog : Migration
	{
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Nullable, so existing log rows simply get null here.
			migrationBuilder.AddColumn<string>(
				name: "BaseTaxOrderId",
				table: "Acc_TaxOrderLog",
				schema: "Dbo",
				nullable: true);

			// The default of 0 fills existing rows, since a non-null column cannot otherwise be
			// added to a table that holds data.
			migrationBuilder.AddColumn<short>(
				name: "Ordinal",
				table: "Acc_TaxOrderLog",
				schema: "Dbo",
				nullable: false,
				defaultValue: (short)0);
		}

		/// <summary>
		/// Rolling back deletes whatever values these columns hold.
		/// </summary>
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			migrationBuilder.DropColumn(
				name: "BaseTaxOrderId",
				table: "Acc_TaxOrderLog",
				schema: "Dbo");

			migrationBuilder.DropColumn(
				name: "Ordinal",
				table: "Acc_TaxOrderLog",
				schema: "Dbo");
		}
	}
}
