/*
 * EF Core migration that rebuilds the clustered index on Dbo.Acc_ProductPriceRelation. Up drops
 * the three-column index and the Ordinal and Status columns, then clusters on ProductGuid and
 * UnitGuid alone; Down undoes these steps in mirrored order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
	/// <inheritdoc />
	[DbContext(typeof(Model.Acc_ModelContext))]
	[Migration("20241212085645_Fix_ProductPriceRelation")]
	public partial class Fix_ProductPriceRelation : Migration
	{
		/// <inheritdoc />
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// The index is dropped first because it references Ordinal, and SQL Server refuses to
			// drop an indexed column.
			migrationBuilder.DropIndex(
				name: "IX_Acc_ProductPriceRelation_ProductGuid_UnitGuid_Ordinal",
				table: "Acc_ProductPriceRelation",
				schema: "Dbo");

			migrationBuilder.DropColumn(
				name: "Ordinal",
				table: "Acc_ProductPriceRelation",
				schema: "Dbo");

			migrationBuilder.DropColumn(
				name: "Status",
				table: "Acc_ProductPriceRelation",
				schema: "Dbo");

			// SQL Server allows one clustered index per table, so this runs only after the old one
			// is gone.
			migrationBuilder.CreateIndex(
				name: "IX_Acc_ProductPriceRelation_ProductGuid_UnitGuid",
				table: "Acc_ProductPriceRelation",
				columns: new[] { "ProductGuid", "UnitGuid" },
				schema: "Dbo",
				unique: false)
				.Annotation("SqlServer:Clustered", true);
		}

		/// <inheritdoc />
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			migrationBuilder.DropIndex(
				name: "IX_Acc_ProductPriceRelation_ProductGuid_UnitGuid",
				table: "Acc_ProductPriceRelation",
				schema: "Dbo");

			// The column is non-nullable, so existing rows all get 0; the Ordinal values removed
			// by Up are not restored.
			migrationBuilder.AddColumn<short>(
				name: "Ordinal",
				table: "Acc_ProductPriceRelation",
				type: "smallint",
				schema: "Dbo",
				nullable: false,
				defaultValue: (short)0);

			migrationBuilder.AddColumn<bool>(
				name: "Status",
				table: "Acc_ProductPriceRelation",
				type: "bit",
				schema: "Dbo",
				nullable: false,
				defaultValue: false);

			// This is created last, because it needs the re-added Ordinal column.
			migrationBuilder.CreateIndex(
				name: "IX_Acc_ProductPriceRelation_ProductGuid_UnitGuid_Ordinal",
				table: "Acc_ProductPriceRelation",
				columns: new[] { "ProductGuid", "UnitGuid", "Ordinal" },
				schema: "Dbo",
				unique: false)
				.Annotation("SqlServer:Clustered", true);
		}
	}
}
