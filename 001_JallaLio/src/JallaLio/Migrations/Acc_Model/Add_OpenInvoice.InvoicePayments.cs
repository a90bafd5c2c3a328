/*
 * Changes the accounting database schema for the context named in the attributes below. Up adds
 * nine nullable columns to Open_Invoices: three int and six decimal(19,4). It then makes seven
 * existing decimal(19,4) columns nullable and attaches column comments; these sit on Invoices,
 * Invoice_Activity_Codes and Invoice_Activities. Down reverses each step: it drops the added
 * columns and makes the altered columns non-nullable again with a default of 0. The migration id
 * in the attribute sets where this step falls among the context's migrations when EF Core applies
 * or reverts them.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240827090729_Add_OpenInvoice")]
    public partial class Add_OpenInvoice : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every added column is nullable, so rows already in Open_Invoices get NULL instead of
            // needing a default. The Arabic text is stored as the column's database comment and
            // has no effect on the data.
            migrationBuilder.AddColumn<int>(
                name: "ConfirmMode",
                table: "Open_Invoices",
                type: "int",
                nullable: true,
                comment: "-1  حالة التأكيد");

            // Has the same int type, nullability and comment text as the previous column.
            migrationBuilder.AddColumn<int>(
                name: "ConfirmStatus",
                table: "Open_Invoices",
                type: "int",
                nullable: true,
                comment: "-1  حالة التأكيد");

            // decimal(19,4) keeps four digits after the point and at most fifteen before it. For
            // example, 1234.56789 is stored with four decimals as 1234.5679.
            migrationBuilder.AddColumn<decimal>(
                name: "EgpPaymentBalance",
                table: "Open_Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الرصيد لليونيبس");

            // Like the balance column above, this one starts as NULL on every existing row. Code
            // reading it must handle NULL as well as 0.
            migrationBuilder.AddColumn<decimal>(
                name: "EgpPaymentDiscount",
                table: "Open_Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الخصم لليونيبس");

            // Forms a balance and discount pair, as the Egp and Patient columns do. All six money
            // columns in the pairs share the decimal(19,4) type.
            migrationBuilder.AddColumn<decimal>(
                name: "InsurancePaymentBalance",
                table: "Open_Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الرصيد لشركة التامين");

            // Comes before the ModCount int column and the Patient pair below.
            migrationBuilder.AddColumn<decimal>(
                name: "InsurancePaymentDiscount",
                table: "Open_Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الخصم من شركة التامين");

            // This is an int, not a money column, so it does not use the decimal(19,4) type the
            // balance columns use.
            migrationBuilder.AddColumn<int>(
                name: "ModCount",
                table: "Open_Invoices",
                type: "int",
                nullable: true,
                comment: "عدد التعديلات ");

            // Like the other columns added here, it has no default and is removed again by Down.
            migrationBuilder.AddColumn<decimal>(
                name: "PatientPaymentBalance",
                table: "Open_Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الرصيد من المريض");

            // This is the last of the nine columns added to Open_Invoices.
            migrationBuilder.AddColumn<decimal>(
                name: "PatientPaymentDiscount",
                table: "Open_Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الخصم من المريض");
                        
            // No oldNullable argument is passed, so EF Core treats the column's previous state as
            // NOT NULL. The change therefore only relaxes the constraint, and existing values stay
            // as they are.
            migrationBuilder.AlterColumn<decimal>(
                name: "DownPayment",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الدفعة المقدمة بالعملة المحلية",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");

            // Keeps the same decimal(19,4) type; only nullability and the comment change.
            migrationBuilder.AlterColumn<decimal>(
                name: "DepartmentPenaltyAmount",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "الخصم من المريض",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");

            // Changes nullability the same way as the other Invoices columns.
            migrationBuilder.AlterColumn<decimal>(
                name: "CashVoucher",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "ايصال النقدية",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");

            // This is the last of the four Invoices columns made nullable here.
            migrationBuilder.AlterColumn<decimal>(
                name: "BankVoucher",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: true,
                comment: "ايصال الفيزا",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");

            // Invoice_Activity_Codes and Invoice_Activities each have a column named
            // PatientPaymentTotalUsed. The table argument selects which one is altered.
            migrationBuilder.AlterColumn<decimal>(
                name: "PatientPaymentTotalUsed",
                table: "Invoice_Activity_Codes",
                type: "decimal(19,4)",
                nullable: true,
                comment: " المدفوع الإجمالي",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");

            // Same change as above, applied to the Invoice_Activities table.
            migrationBuilder.AlterColumn<decimal>(
                name: "PatientPaymentTotalUsed",
                table: "Invoice_Activities",
                type: "decimal(19,4)",
                nullable: true,
                comment: " المدفوع الإجمالي",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");

            // After Up, this column and the others altered here may hold NULL. Code that writes
            // them then no longer has to supply a value.
            migrationBuilder.AlterColumn<decimal>(
                name: "PatientCoShareUsed",
                table: "Invoice_Activities",
                type: "decimal(19,4)",
                nullable: true,
                comment: "نسبة مشاركة المريض المدفوعة",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes any data it holds. Running Up again recreates it with
            // every row set to NULL.
            migrationBuilder.DropColumn(
                name: "ConfirmMode",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "ConfirmStatus",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "EgpPaymentBalance",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "EgpPaymentDiscount",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "InsurancePaymentBalance",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "InsurancePaymentDiscount",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "ModCount",
                table: "Open_Invoices");

            migrationBuilder.DropColumn(
                name: "PatientPaymentBalance",
                table: "Open_Invoices");

            // After this step Open_Invoices has none of the nine columns Up added.
            migrationBuilder.DropColumn(
                name: "PatientPaymentDiscount",
                table: "Open_Invoices");

            // Going back to NOT NULL would fail on rows holding NULL. defaultValue 0m gives those
            // rows 0, so a NULL written after Up comes back as 0. oldComment matches comment, so
            // the comment stays on the column.
            migrationBuilder.AlterColumn<decimal>(
                name: "DownPayment",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: "الدفعة المقدمة بالعملة المحلية",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: "الدفعة المقدمة بالعملة المحلية");

            // Reverses the DepartmentPenaltyAmount change from Up in the same way.
            migrationBuilder.AlterColumn<decimal>(
                name: "DepartmentPenaltyAmount",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: "الخصم من المريض",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: "الخصم من المريض");

            // Any NULL in CashVoucher becomes 0 here.
            migrationBuilder.AlterColumn<decimal>(
                name: "CashVoucher",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: "ايصال النقدية",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: "ايصال النقدية");

            // Handles BankVoucher the same way as CashVoucher.
            migrationBuilder.AlterColumn<decimal>(
                name: "BankVoucher",
                table: "Invoices",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: "ايصال الفيزا",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: "ايصال الفيزا");

            // The table argument again picks which of the two PatientPaymentTotalUsed columns is
            // restored.
            migrationBuilder.AlterColumn<decimal>(
                name: "PatientPaymentTotalUsed",
                table: "Invoice_Activity_Codes",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: " المدفوع الإجمالي",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: " المدفوع الإجمالي");

            migrationBuilder.AlterColumn<decimal>(
                name: "PatientPaymentTotalUsed",
                table: "Invoice_Activities",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: " المدفوع الإجمالي",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: " المدفوع الإجمالي");

            // This is the last column restored to NOT NULL. Its NULLs become 0 like those in the
            // other altered columns.
            migrationBuilder.AlterColumn<decimal>(
                name: "PatientCoShareUsed",
                table: "Invoice_Activities",
                type: "decimal(19,4)",
                nullable: false,
                defaultValue: 0m,
                comment: "نسبة مشاركة المريض المدفوعة",
                oldClrType: typeof(decimal),
                oldType: "decimal(19,4)",
                oldNullable: true,
                oldComment: "نسبة مشاركة المريض المدفوعة");
        }
    }
}
