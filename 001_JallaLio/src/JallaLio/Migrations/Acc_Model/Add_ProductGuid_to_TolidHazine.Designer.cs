using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240514091219_Add_ProductGuid_to_TolidHazine")]
    public partial class Add_ProductGuid_to_TolidHazine : Migration
    {
    }
}
