#pragma warning disable IDE0127

using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240413070755_Rename_Type_to_Slug_in_Decimal")]
    public partial class Rename_Type_to_Slug_in_Decimal : Migration
    {
    }
}
