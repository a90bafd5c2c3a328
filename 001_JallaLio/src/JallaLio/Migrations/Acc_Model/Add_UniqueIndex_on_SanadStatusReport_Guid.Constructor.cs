/*
 * Gives this EF Core migration class an explicit, empty, public parameterless constructor, which
 * adds no work beyond the implicit Migration base constructor call.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

public partial class Add_UniqueIndex_on_SanadStatusReport_Guid : Migration
{
    public Add_UniqueIndex_on_SanadStatusReport_Guid()
    {
    }
}
