/*
 * Entity Framework Core migration for Acc_ModelContext that adds a required bit column,
 * IsDependentOnCurrency, to the SRV.Products table through raw SQL.
 */
#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240715115019_Add_IsDependentOnCurrency_to_Product")]
    public partial class Add_IsDependentOnCurrency_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DEFAULT 0 gives existing rows a value of false, which NOT NULL needs when the column
            // is added to a table that already holds data.
            migrationBuilder.Sql(@"ALTER TABLE SRV.Products ADD IsDependentOnCurrency BIT NOT NULL DEFAULT 0;");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
