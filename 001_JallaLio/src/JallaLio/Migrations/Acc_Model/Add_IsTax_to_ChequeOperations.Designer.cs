using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221018150853_Add_IsTax_to_ChequeOperations")]
    public partial class Add_IsTax_to_ChequeOperations : Migration
    {
    }
}
