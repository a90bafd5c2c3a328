using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20230424173314_Add_FullTextWords_Temp")]
    public partial class Add_FullTextWords_Temp: Migration
    {
    }
}
