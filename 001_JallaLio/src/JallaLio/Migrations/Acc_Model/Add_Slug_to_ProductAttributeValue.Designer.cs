using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250203132231_Add_Slug_to_ProductAttributeValue")]
    /// <inheritdoc />
    public partial class Add_Slug_to_ProductAttributeValue : Migration
    {
    }
}
