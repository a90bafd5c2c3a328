using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20250719060659_Improve_Gift")]
public partial class Improve_Gift : Migration
{
}
