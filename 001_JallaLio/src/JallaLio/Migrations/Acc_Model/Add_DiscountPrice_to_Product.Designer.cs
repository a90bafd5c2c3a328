using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_DiscountPrice_to_Product : Migration
    {
    }
}
