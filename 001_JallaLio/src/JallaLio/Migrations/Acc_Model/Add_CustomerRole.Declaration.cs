using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable GRW0000, CA1814

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_CustomerRole : Migration
    {
    }
}
