using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231213055710_Add_AttributeGuid_to_AttributeRelation")]
    public partial class Add_AttributeGuid_to_AttributeRelation : Migration
    {
    }
}
