using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240618100807_Add_GardeshFileds_to_DiscountCouponDetail")]
    public partial class Add_GardeshFileds_to_DiscountCouponDetail : Migration
    {
    }
}
