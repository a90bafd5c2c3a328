/*
 * Gives the Remove_Code_From_Customer migration a public parameterless constructor with an empty
 * body.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Remove_Code_From_Customer : Migration
    {
        /// <summary>
        /// Runs no code of its own beyond the implicit base Migration constructor call.
        /// </summary>
        public Remove_Code_From_Customer()
        {
        }
    }
}
