using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_SellerFactorNo_To_Order : Migration
    {
    }
}
