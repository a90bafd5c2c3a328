using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

public partial class Add_TaxImpact_to_Order : Migration
{
}
