using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Data.SqlClient;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(Acc_ModelContext))]
[Migration("20231209073739_Add_KardexAffective_to_Kardex")]
public partial class Add_KardexAffective_to_Kardex : Migration
{
}
