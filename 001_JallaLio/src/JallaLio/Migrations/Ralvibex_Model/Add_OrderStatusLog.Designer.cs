using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    public partial class Add_OrderStatusLog : Migration
    {
    }
}
