/*
 * Adds a nullable BankRealAccount column of type decimal(18, 3) to two tables in the Dbo schema.
 * Up creates the columns and Down drops the same ones.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230104062034_FixColumns")]
    public partial class FixColumns : Migration
    {
        protected override void Up (MigrationBuilder migrationBuilder)
        {
            // The positional arguments set schema "Dbo" and nullable true with no default value,
            // so existing rows get NULL.
            migrationBuilder.AddColumn<decimal>("BankRealAccount", "Acc_ReceptionHavale", "decimal(18, 3)", default(bool?), default(int?), false, "Dbo", true, (object)null, (string)null, (string)null, default(bool?), (string)null);
            migrationBuilder.AddColumn<decimal>("BankRealAccount", "Acc_PardakhtBank", "decimal(18, 3)", default(bool?), default(int?), false, "Dbo", true, (object)null, (string)null, (string)null, default(bool?), (string)null);
        }

        protected override void Down (MigrationBuilder migrationBuilder)
        {
            // Down must name the same tables and schema as Up, and any values stored in these
            // columns are lost on rollback.
            migrationBuilder.DropColumn("BankRealAccount", "Acc_ReceptionHavale", "Dbo");
            migrationBuilder.DropColumn("BankRealAccount", "Acc_PardakhtBank", "Dbo");
        }
    }
}
