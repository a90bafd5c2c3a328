/*
 * Reshapes keys, defaults, indexes and foreign keys of the PR_JOBPLAN_PARTS and PARTS_LOCATION
 * tables on SQL Server for Acc_ModelContext. Up swaps the upper-case ID key of PR_JOBPLAN_PARTS
 * for a new lower-case identity column, adds zero defaults, rebuilds PARTS_LOCATION indexes and
 * recreates both foreign keys with Restrict deletes. Down returns to upper-case names, a cascading
 * job foreign key and a unique part/location pair.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230415101649_Fix_Migrations")]
    public partial class Fix_Migrations : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This key's name carries upper-case column names; it is recreated under the
            // lower-case name at the end of Up.
            migrationBuilder.DropForeignKey(
                name: "FK_PR_JOBPLAN_PARTS_WIP_JOBS_JOB_ID_JOB_JOB_NO_JOB_PREFIX",
                table: "PR_JOBPLAN_PARTS");

            // SQL Server will not drop a column that a constraint still uses, so the primary key
            // must go before ID.
            migrationBuilder.DropPrimaryKey(
                name: "PK_PR_JOBPLAN_PARTS",
                table: "PR_JOBPLAN_PARTS");
            
            migrationBuilder.DropColumn(
                name: "ID",
                table: "PR_JOBPLAN_PARTS");

            // Adding an identity column to a table with rows makes SQL Server number them afresh
            // from 1 in steps of 1, so the old ID values are not kept.
            migrationBuilder.AddColumn<int>(
                name: "id",
                table: "PR_JOBPLAN_PARTS",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");

            migrationBuilder.AddPrimaryKey(
                name: "PK_PR_JOBPLAN_PARTS",
                table: "PR_JOBPLAN_PARTS",
                column: "id");

            // These defaults are added without a name, so SQL Server generates each constraint
            // name.
            migrationBuilder.Sql("ALTER TABLE [PR_JOBPLAN_PARTS] ADD DEFAULT ((0)) FOR [job_no_sequence];");

            migrationBuilder.Sql("ALTER TABLE [PR_JOBPLAN_PARTS] ADD DEFAULT ((0)) FOR [hours];");

            migrationBuilder.Sql("ALTER TABLE [PR_JOBPLAN_PARTS] ADD DEFAULT ((0)) FOR [minutes];");

            // The key is dropped and recreated on the same id column, here and in Down.
            migrationBuilder.DropPrimaryKey(
                name: "PK_PARTS_LOCATION",
                table: "PARTS_LOCATION");

            migrationBuilder.AddPrimaryKey(
                name: "PK_PARTS_LOCATION",
                table: "PARTS_LOCATION",
                column: "id");

            migrationBuilder.CreateIndex(
                name: "IX_PARTS_LOCATION_part_no",
                table: "PARTS_LOCATION",
                column: "part_no");

            migrationBuilder.CreateIndex(
                name: "IX_PARTS_LOCATION_location_code",
                table: "PARTS_LOCATION",
                column: "location_code");

            // Covers the four columns of the foreign key added below, in the same order.
            migrationBuilder.CreateIndex(
                name: "IX_PR_JOBPLAN_PARTS_job_id_job_job_no_job_prefix",
                table: "PR_JOBPLAN_PARTS",
                columns: new[] { "job_id", "job", "job_no", "job_prefix" });

            // Restrict makes SQL Server reject deleting a PARTS row while a PARTS_LOCATION row
            // still refers to its no value.
            migrationBuilder.AddForeignKey(
                name: "FK_PARTS_LOCATION_PARTS_part_no",
                table: "PARTS_LOCATION",
                column: "part_no",
                principalTable: "PARTS",
                principalColumn: "no",
                onDelete: ReferentialAction.Restrict);

            // Columns pair by position, job_id with ID, job with JOB and so on; SQL Server
            // requires those four WIP_JOBS columns to form a primary key or unique constraint.
            migrationBuilder.AddForeignKey(
                name: "FK_PR_JOBPLAN_PARTS_WIP_JOBS_job_id_job_job_no_job_prefix",
                table: "PR_JOBPLAN_PARTS",
                columns: new[] { "job_id", "job", "job_no", "job_prefix" },
                principalTable: "WIP_JOBS",
                principalColumns: new[] { "ID", "JOB", "JOB_NO", "JOB_PREFIX" },
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes Up's foreign keys before changing any key or column.
            migrationBuilder.DropForeignKey(
                name: "FK_PARTS_LOCATION_PARTS_part_no",
                table: "PARTS_LOCATION");

            migrationBuilder.DropForeignKey(
                name: "FK_PR_JOBPLAN_PARTS_WIP_JOBS_job_id_job_job_no_job_prefix",
                table: "PR_JOBPLAN_PARTS");

            migrationBuilder.DropPrimaryKey(
                name: "PK_PR_JOBPLAN_PARTS",
                table: "PR_JOBPLAN_PARTS");

            // Dropping id and adding ID renumbers existing rows from 1 again, as in Up.
            migrationBuilder.DropColumn(
                name: "id",
                table: "PR_JOBPLAN_PARTS");

            migrationBuilder.AddColumn<int>(
                name: "ID",
                table: "PR_JOBPLAN_PARTS",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");

            migrationBuilder.AddPrimaryKey(
                name: "PK_PR_JOBPLAN_PARTS",
                table: "PR_JOBPLAN_PARTS",
                column: "ID");

            migrationBuilder.CreateIndex(
                name: "IX_PR_JOBPLAN_PARTS_JOB_ID_JOB_JOB_NO_JOB_PREFIX",
                table: "PR_JOBPLAN_PARTS",
                columns: new[] { "JOB_ID", "JOB", "JOB_NO", "JOB_PREFIX" });

            migrationBuilder.DropPrimaryKey(
                name: "PK_PARTS_LOCATION",
                table: "PARTS_LOCATION");

            migrationBuilder.AddPrimaryKey(
                name: "PK_PARTS_LOCATION",
                table: "PARTS_LOCATION",
                column: "id");

            migrationBuilder.CreateIndex(
                name: "IX_PARTS_LOCATION_PART_NO",
                table: "PARTS_LOCATION",
                column: "PART_NO");

            // Fails if PARTS_LOCATION holds two rows with the same part number and location code.
            migrationBuilder.AddUniqueConstraint(
                name: "AK_PARTS_LOCATION_PART_NO_LOCATION_CODE",
                table: "PARTS_LOCATION",
                columns: new[] { "PART_NO", "LOCATION_CODE" });

            // Unlike Up, Cascade makes deleting a WIP_JOBS row also delete its PR_JOBPLAN_PARTS
            // rows.
            migrationBuilder.AddForeignKey(
                name: "FK_PR_JOBPLAN_PARTS_WIP_JOBS_JOB_ID_JOB_JOB_NO_JOB_PREFIX",
                table: "PR_JOBPLAN_PARTS",
                columns: new[] { "JOB_ID", "JOB", "JOB_NO", "JOB_PREFIX" },
                principalTable: "WIP_JOBS",
                principalColumns: new[] { "ID", "JOB", "JOB_NO", "JOB_PREFIX" },
                onDelete: ReferentialAction.Cascade);
        }
    }
}
