using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20240819104840_Add_CreditAccounts_to_AghsatMGroup")]    public partial class Add_CreditAccounts_to_AghsatMGroup : Migration
    {
    }
}
