/*
 * EF Core migration that removes two foreign keys from Acc_PrdTechnical: one to the ISO 3166
 * numeric country table and one to Acc_PrdCertification. The columns stay; only the constraints
 * go. Down puts both back with cascade delete.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240204065150_new_ConstraintsFor_Acc_PrdTechnical")]
    public partial class new_ConstraintsFor_Acc_PrdTechnical : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Once this constraint is gone, country codes in Acc_PrdTechnical no longer have to
            // match a country row.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdTechnical_iso_ISO3166_numeric_country_cd",
                table: "Acc_PrdTechnical");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdTechnical_Acc_PrdCertification_PrdCertification_id",
                table: "Acc_PrdTechnical");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Re-adding the constraint fails if rows gained unmatched values while it was dropped.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdTechnical_iso_ISO3166_numeric_country_cd",
                table: "Acc_PrdTechnical",
                column: "iso_ISO3166_numeric_country_cd",
                principalTable: "iso_ISO3166_numeric_country",
                principalColumn: "iso_ISO3166_numeric_country_cd",
                onDelete: ReferentialAction.Cascade);

            // With Cascade, deleting a certification row also deletes the technical rows that
            // reference it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdTechnical_Acc_PrdCertification_PrdCertification_id",
                table: "Acc_PrdTechnical",
                column: "PrdCertification_id",
                principalTable: "Acc_PrdCertification",
                principalColumn: "PrdCertification_id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
