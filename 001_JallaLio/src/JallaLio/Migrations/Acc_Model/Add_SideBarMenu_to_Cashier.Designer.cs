using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251220062839_Add_SideBarMenu_to_Cashier")]
    public partial class Add_SideBarMenu_to_Cashier : Migration
    {
    }
}
