/*
 * Gives this Entity Framework Core migration an empty parameterless constructor and turns off
 * analyzer warning CA1814.
 */
#pragma warning disable CA1814

namespace JallaLio.Migrations.Acc_Model;
using Microsoft.EntityFrameworkCore.Migrations;

public partial class Add_Version_to_Coupon : Migration{
  public Add_Version_to_Coupon() {
  }
}
