/*
 * Applies an Entity Framework Core migration step that adds a smallint IsTransfer column,
 * defaulting to 0, to MM_PrdSerials through raw SQL.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_IsTransfer_to_PrdSerial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The three-part name targets the acc_MC database directly. Because the column allows
            // nulls and lacks WITH VALUES, SQL Server leaves existing rows NULL, and only later
            // inserts get 0.
            migrationBuilder.Sql(
                    @"
					alter table acc_MC.dbo.MM_PrdSerials add IsTransfer smallint default 0");
        }
    }
}
