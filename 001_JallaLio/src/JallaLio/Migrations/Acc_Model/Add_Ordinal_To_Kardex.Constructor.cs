/*
 * Gives this EF Core migration partial class an explicit public parameterless constructor.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_Ordinal_To_Kardex : Migration
    {
        /// <summary>
        /// EF Core creates migrations by reflection and needs a public parameterless constructor;
        /// this one does nothing else.
        /// </summary>
        public Add_Ordinal_To_Kardex()
        {
        }
    }
}
