using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231018102351_Add_Default_FareHesab_to_Cashier")]
    public partial class Add_Default_FareHesab_to_Cashier : Migration
    {
    }
}
