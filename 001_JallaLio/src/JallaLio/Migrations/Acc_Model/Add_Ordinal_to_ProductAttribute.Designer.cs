using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230918084604_Add_Ordinal_to_ProductAttribute")]
    /// <inheritdoc />
    public partial class Add_Ordinal_to_ProductAttribute : Migration
    {
    }
}
