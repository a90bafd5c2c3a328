using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20240214134938_Add_Slug_to_ProductAttribute")]
    public partial class Add_Slug_to_ProductAttribute : Migration
    {
    }
}
