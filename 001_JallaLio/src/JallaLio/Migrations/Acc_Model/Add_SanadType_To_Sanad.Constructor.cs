/*
 * Gives an Entity Framework Core migration class an empty public parameterless constructor.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_SanadType_To_Sanad : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Adds no setup of its own, so only the base Migration constructor runs.
        /// </summary>
        public Add_SanadType_To_Sanad()
        {
        }
    }
}
