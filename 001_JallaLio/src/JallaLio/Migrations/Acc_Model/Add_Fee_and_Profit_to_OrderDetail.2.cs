using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Fee_and_Profit_to_OrderDetail : Migration
    {
    }
}
