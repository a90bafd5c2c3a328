/*
 * EF Core migration that redefines the SQL Server view V_Cheque in the Acc_ModelContext database.
 * Up adds the cheque columns SayadiStatus and SayadiTraceNumber to the view's output, and Down
 * puts back the same query without them. Both use ALTER VIEW, so V_Cheque must already exist when
 * either direction runs.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221212075856_Add_SayadiRegistered_to_ViewCheque")]
    public partial class Add_SayadiRegistered_to_ViewCheque : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every join is a left join starting from cheque, so each cheque row stays in the view
            // even when it has no customer, status, bank or receivable match, and the unmatched
            // columns come back null. ReceivableID is wrapped in isnull with -1 before the
            // comparison. ChequeBank is reached through accreceivable.SenderBankID, so
            // ChequeBankName is null whenever no receivable matched. The two Sayadi columns come
            // straight from cheque, so they are filled even when no receivable matched.
            migrationBuilder.Sql(
                @"ALTER VIEW[dbo].[V_Cheque] AS 
SELECT 
	cheque.ChequeID,
	cheque.IssueDate,
	cheque.DueDate,
	cheque.BankAccountID as SrcBankAccountID,
    cheque.IssueBankID,
	IssueBank.BankName AS IssueBankName,
	cheque.IssueBranchName,
	customer.CustomerType,
	accreceivable.CustomerChequeNumber,
	accreceivable.SenderName AS CustomerName,
	accreceivable.SenderAccountNumber AS AccountNumber,
	cheque.Amount,
	cheque.delay as Delay,
	cheque.EndorseTracingNo,
	cheque.EndorseAccountApproveDate,
	cheque.Status as StatusID,
	cheque.OldestStatusDate,
	chequestatus.Title as CurrentStatusTitle,
	accreceivable.ReceivableID,
	accreceivable.CustomerID,
	accreceivable.DestBankAccountID,
	accreceivable.CreatedAt as RegDate,
	chequestatus.OperatorID as StatusOperatorID,
	ChequeBank.BankName as ChequeBankName,
	accreceivable.SenderIBAN,
    cheque.SayadiStatus,
	cheque.SayadiTraceNumber
FROM     
cheque left join customer on 
	(
		cheque.CustomerID = customer.CustomerID) 
	left join chequestatus on (cheque.Status=chequestatus.StatusID) 
	left join bank as IssueBank on (
	cheque.IssueBankID = IssueBank.BankID)
	left join accreceivable on (
	
	isnull(cheque.ReceivableID,
-1)=
accreceivable.ReceivableID
)
	left outer join bank as ChequeBank on (
	accreceivable.SenderBankID=ChequeBank.BankID
)"
                    );
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back keeps the same joins and the first 25 columns unchanged and only drops
            // the two Sayadi columns. This text has to stay equal to the view definition that Up
            // replaced, or a rollback would change other columns too.
            migrationBuilder.Sql(
                @"ALTER VIEW[dbo].[V_Cheque] AS 
SELECT 
	cheque.ChequeID,
	cheque.IssueDate,
	cheque.DueDate,
	cheque.BankAccountID as SrcBankAccountID,
    cheque.IssueBankID,
	IssueBank.BankName AS IssueBankName,
	cheque.IssueBranchName,
	customer.CustomerType,
	accreceivable.CustomerChequeNumber,
	accreceivable.SenderName AS CustomerName,
	accreceivable.SenderAccountNumber AS AccountNumber,
	cheque.Amount,
	cheque.delay as Delay,
	cheque.EndorseTracingNo,
	cheque.EndorseAccountApproveDate,
	cheque.Status as StatusID,
	cheque.OldestStatusDate,
	chequestatus.Title as CurrentStatusTitle,
	accreceivable.ReceivableID,
	accreceivable.CustomerID,
	accreceivable.DestBankAccountID,
	accreceivable.CreatedAt as RegDate,
	chequestatus.OperatorID as StatusOperatorID,
	ChequeBank.BankName as ChequeBankName,
	accreceivable.SenderIBAN
FROM     
cheque left join customer on 
	(
		cheque.CustomerID = customer.CustomerID) 
	left join chequestatus on (cheque.Status=chequestatus.StatusID) 
	left join bank as IssueBank on (
	cheque.IssueBankID = IssueBank.BankID)
	left join accreceivable on (
	
	isnull(cheque.ReceivableID,
-1)=
accreceivable.ReceivableID
)
	left outer join bank as ChequeBank on (
	accreceivable.SenderBankID=ChequeBank.BankID
)"
                    );
        }
    }
}
