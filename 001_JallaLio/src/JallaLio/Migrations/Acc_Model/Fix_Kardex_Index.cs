/*
 * Replaces the clustered index on Dbo.Acc_Kardex: Up swaps the product, depot and date key for one
 * that ends in Ordinal, and Down restores the earlier index, which ends in Id.
 */
namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;
    using JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220914075222_Fix_Kardex_Index")]
    public partial class Fix_Kardex_Index : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old index is dropped first because SQL Server allows only one clustered index
            // per table, so creating the new one beforehand would fail.
            migrationBuilder.DropIndex("IX_Acc_Kardex_prdGuid_DepotGuid_Date", "Acc_Kardex", "Dbo");
            migrationBuilder.CreateIndex("IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal", "Acc_Kardex", new[] { "ProductGuid", "DepotGuid", "DateM", "Ordinal" }, "Dbo")
                .Annotation("SqlServer:Clustered", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex("IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal", "Acc_Kardex", "Dbo");
            migrationBuilder.CreateIndex("IX_Acc_Kardex_prdGuid_DepotGuid_Date", "Acc_Kardex", new[] { "ProductGuid", "DepotGuid", "DateM", "Id" }, "Dbo")
                .Annotation("SqlServer:Clustered", true);
        }
    }
}
