using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241214071712_Remove_IdProduct_UniqueIndex")]
    public partial class Remove_IdProduct_UniqueIndex : Migration
    {
    }
}
