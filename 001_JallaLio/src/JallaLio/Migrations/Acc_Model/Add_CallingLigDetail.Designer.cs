using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
  [Migration("20231214112539_Add_CallingLigDetail")]
  public partial class Add_CallingLigDetail : Migration
  {
  }
