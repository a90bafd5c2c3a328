using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251023095241_Add_ServiceMoeinGuid_to_Order")]
    public partial class Add_ServiceMoeinGuid_to_Order : Migration
    {
    }
}
