using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
	[DbContext(typeof(Acc_ModelContext))]
	[Migration("20240228091145_Add_SerializeData_to_CashierLog")]
	public partial class Add_SerializeData_to_CashierLog : Migration
	{
	}
}
