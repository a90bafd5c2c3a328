/*
 * An Entity Framework Core migration that makes IdProduct unique in Acc_Product. Up first renames
 * rows whose codes would collide, then replaces the plain index with a unique one. Down restores
 * the non-unique index but leaves the renamed codes as they are.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230928060909_IdProductUniqueIndex")]
    public partial class IdProductUniqueIndex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Within each IdProduct group the first-ranked row (highest status, then latest
            // modified, then lowest guid) keeps its code, and each later row gets its rank
            // appended, so two rows "A" become "A" and "A_2". Empty codes are suffixed even at
            // rank 1, giving "_1". Every renamed row gets ServerStatus 0.
            migrationBuilder.Sql(@"update Acc_Product
set IdProduct=newCode,ServerStatus=0
from (
	select Guid,concat(IdProduct,'_',CONVERT(nvarchar(5),rnk)) newCode
	from 
	(
		select IdProduct,guid,RANK() OVER 
			(
				partition by IdProduct
				ORDER BY status desc,modified desc,guid asc
			) as rnk
		from Acc_Product
	) as duplicateIdPrds
	where duplicateIdPrds.rnk>1 or IdProduct='') as newCodes inner join Acc_Product on Acc_Product.Guid=newCodes.Guid");
            // The index is dropped and recreated to change its uniqueness, and this happens after
            // the rename because a unique index cannot be built while duplicate codes remain.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                column: "IdProduct",
                schema: "Dbo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                column: "IdProduct",
                schema: "Dbo");
        }
    }
}
