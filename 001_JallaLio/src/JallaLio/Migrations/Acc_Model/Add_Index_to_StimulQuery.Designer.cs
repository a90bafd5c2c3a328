using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20260525120009_Add_Index_to_StimulQuery")]
public partial class Add_Index_to_StimulQuery : Migration {
}
