using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Model.Ralvibex_ModelContext))]
    [Migration("20250405071150_Add_Evaluation")]
    partial class Add_Evaluation
    {
    }
}
