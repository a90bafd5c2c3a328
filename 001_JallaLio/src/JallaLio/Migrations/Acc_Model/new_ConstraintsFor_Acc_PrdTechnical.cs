/*
 * Migration that rekeys Acc_PrdTechnical from Guid to the pair ProductGuid and TechnicalType. Up
 * drops the old key and the ProductGuid index, deletes duplicate pairs, and then adds the
 * composite clustered key. Down restores the Guid key and the index, but not the rows that Up
 * deleted.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240204065150_new_ConstraintsFor_Acc_PrdTechnical")]
    public partial class new_ConstraintsFor_Acc_PrdTechnical : Migration
    {
        /// <summary>
        /// Duplicates must be removed before AddPrimaryKey, because creating a key over repeated
        /// ProductGuid and TechnicalType pairs would fail.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_PrdTechnical",
                schema: "Dbo",
                table: "Acc_PrdTechnical");

            // After Up, lookups by ProductGuid are served by the new key, whose first column is
            // ProductGuid.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdTechnical_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdTechnical");

            // ROW_NUMBER orders rows within each ProductGuid and TechnicalType by Modified, newest
            // first, and deletes every row numbered above 1. Rows tied on the newest Modified are
            // ordered by Guid, so exactly one row per pair survives. Runs outside
            // a transaction (suppressTransaction true).
            migrationBuilder.Sql(@"delete Acc_PrdTechnical from (select    ProductGuid, TechnicalType, ROW_NUMBER() over (partition by ProductGuid,TechnicalType order by Modified desc, Guid) as Rank, Guid from Acc_PrdTechnical ) As Temp  inner join Acc_PrdTechnical on Acc_PrdTechnical.Guid=Temp.Guid where Rank>1", false);

            // The clustered annotation makes this pair the table's clustered index on SQL Server.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_PrdTechnical",
                schema: "Dbo",
                table: "Acc_PrdTechnical",
                columns: new[] { "ProductGuid", "TechnicalType" })
                .Annotation("SqlServer:Clustered", true);     
        }

        /// <summary>
        /// Down only reverses the schema changes; rows removed by the delete in Up stay gone.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_PrdTechnical",
                schema: "Dbo",
                table: "Acc_PrdTechnical");

            // Surviving rows keep their original Guid values, which were unique under the earlier
            // key.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_PrdTechnical",
                schema: "Dbo",
                table: "Acc_PrdTechnical",
                column: "Guid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdTechnical_ProductGuid",
                schema: "Dbo",
                table: "Acc_PrdTechnical",
                column: "ProductGuid");
        }
    }
}
