using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(Acc_ModelContext))]
[Migration("20230621113253_Remove_TaxCode_from_Product")]
public partial class Remove_TaxCode_from_Product : Migration
{
}
