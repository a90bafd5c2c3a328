using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250930075108_Add_InsertDate_to_ProductSerial")]
    public partial class Add_InsertDate_to_ProductSerial : Migration
    {
    }
}
