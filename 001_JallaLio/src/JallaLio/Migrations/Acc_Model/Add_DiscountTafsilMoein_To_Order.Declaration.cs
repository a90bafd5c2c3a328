using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_DiscountTafsilMoein_To_Order : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
