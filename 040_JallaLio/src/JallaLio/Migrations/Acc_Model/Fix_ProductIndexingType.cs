/*
 * Entity Framework Core migration that swaps the boolean HasBeenIndexed column of Dbo.Acc_Product
 * for a non-null smallint IndexingType column, and swaps it back on rollback.
 */
using System; 
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations; 

namespace JallaLio.Migrations.Acc_Model 
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230831080646_Fix_ProductIndexingType")]
    public partial class Fix_ProductIndexingType : Migration 
    {
        protected override void Up(MigrationBuilder migrationBuilder) 
        {
            migrationBuilder.DropColumn(name: "HasBeenIndexed", table: "Acc_Product", schema: "Dbo");

            // The old column is dropped first and its values are not carried over, so every
            // existing row starts at IndexingType 0.
            migrationBuilder.AddColumn<Int16>(name: "IndexingType", table: "Acc_Product", schema: "Dbo", nullable: false, defaultValue: (short)0);
        }


        protected override void Down(MigrationBuilder migrationBuilder) 
        {
            migrationBuilder.DropColumn(name: "IndexingType", table: "Acc_Product", schema: "Dbo");

            // Restored rows all read false, and the IndexingType values are lost.
            migrationBuilder.AddColumn<bool>(name: "HasBeenIndexed", table: "Acc_Product", type: "bit", schema: "Dbo", nullable: false, defaultValue: false);
        }

    }
}
