using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model {
    public partial class Add_AmaniCount_to_Kardex : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
            {
                     
            // NOT NULL with DEFAULT (0) lets the column be added to a table that already has rows,
            // since every existing row is filled with 0; DECIMAL(18, 3) keeps three fractional
            // digits.
            string sql
                = " ALTER TABLE [dbo].[tblKardex] ADD [WeightStockCountSettlement] [DECIMAL] (18, 3) NOT NULL DEFAULT (0)";
            
            // Down is empty, so rolling back leaves this column in place.
            migrationBuilder.Sql(sql);
            
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            
        }
    }
}
