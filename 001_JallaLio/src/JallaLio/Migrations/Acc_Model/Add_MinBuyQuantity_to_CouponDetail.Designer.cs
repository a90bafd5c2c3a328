using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250722105434_Add_MinBuyQuantity_to_CouponDetail")]
    public partial class Add_MinBuyQuantity_to_CouponDetail : Migration
    {
    }
}
