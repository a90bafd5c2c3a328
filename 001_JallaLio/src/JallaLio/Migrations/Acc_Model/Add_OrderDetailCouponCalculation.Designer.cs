using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Acc_ModelContext))]
    [Migration("20231130120331_Add_OrderDetailCouponCalculation")]
    public partial class Add_OrderDetailCouponCalculation : Migration
    {
    }
}
