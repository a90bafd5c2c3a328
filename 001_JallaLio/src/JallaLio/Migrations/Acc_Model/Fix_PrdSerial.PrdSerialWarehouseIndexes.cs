/*
 * EF Core migration whose Up step renames three indexes on the serial and warehouse tables, only
 * when the provider is SQL Server, then calls AddToArCore with the same builder.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220525140025_Fix_PrdSerial")]
    public partial class Fix_PrdSerial : Migration
    {
        public Fix_PrdSerial()
        {
        }

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // On any other provider the three renames are skipped and the old index names stay.
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.RenameIndex(name: "IDX_CP_PRD_SERIAL",
                    table: "CP_PRD_SERIAL",
                    newName: "IDX_CP_PRD_SERIAL_5");

                migrationBuilder.RenameIndex(name: "IDX_CP_PRD_SERIAL_WARE_HOUSE",
                    table: "CP_PRD_SERIAL_WARE_HOUSE",
                    newName: "IDX_CP_PRD_SERIAL_WARE_HOUSE_pdc_id");

                migrationBuilder.RenameIndex(name: "IDX_CP_PRD_SERIAL_WARE_HOUSE_DTL",
                    table: "CP_PRD_SERIAL_WARE_HOUSE_DTL",
                    newName: "IDX_CP_PRD_SERIAL_WARE_HOUSE_DTL_pdc_id_pwh_id");
            }

            // Outside the provider check, so this runs for every provider, after any renames.
            AddToArCore(migrationBuilder);
        }
    }
}
