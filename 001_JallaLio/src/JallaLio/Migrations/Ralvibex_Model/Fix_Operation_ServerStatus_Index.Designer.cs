using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20260509111404_Fix_Operation_ServerStatus_Index")]
    public partial class Fix_Operation_ServerStatus_Index : Migration
    {
    }
}
