using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231201121442_Resolve_OrderDetailCouponCalculation_PrimaryKey")]
    public partial class Resolve_OrderDetailCouponCalculation_PrimaryKey : Migration
    {
    }
}
