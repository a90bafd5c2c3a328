namespace JallaLio.Migrations.Acc_Model;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

/// <inheritdoc />
[DbContext(typeof(Acc_ModelContext))]
[Migration("20221206092007_Add_Ordinal_to_KhazaneItem")]
public partial class Add_Ordinal_to_KhazaneItem : Migration
{
}
