using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241230131644_Fix_PriceType_in_OrderDetail")]
    public partial class Fix_PriceType_in_OrderDetail : Migration
    {
    }
}
