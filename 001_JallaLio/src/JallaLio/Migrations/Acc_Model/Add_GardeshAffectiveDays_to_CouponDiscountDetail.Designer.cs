#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240804062617_Add_GardeshAffectiveDays_to_CouponDiscountDetail")]
    public partial class Add_GardeshAffectiveDays_to_CouponDiscountDetail : Migration {
    }
}
