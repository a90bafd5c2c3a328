using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231204125426_Add_ProductContains_to_CouponDiscountDetail")]
    public partial class Add_ProductContains_to_CouponDiscountDetail : Migration
    {
    }
}
