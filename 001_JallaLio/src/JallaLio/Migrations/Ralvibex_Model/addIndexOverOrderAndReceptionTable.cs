using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(JallaLio.Model.Ralvibex_ModelContext))]
    [Migration("20220928145903_addIndexOverOrderAndReceptionTable")]
    public partial class addIndexOverOrderAndReceptionTable : Migration
    {
    }
}
