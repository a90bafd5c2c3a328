using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231121125913_Remove_Tax_Fields_from_Order")]
    public partial class Remove_Tax_Fields_from_Order : Migration
    {
    }
}
