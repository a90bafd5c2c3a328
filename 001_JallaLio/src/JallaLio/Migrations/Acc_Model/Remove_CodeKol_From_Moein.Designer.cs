using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211229064452_Remove_CodeKol_From_Moein")]
    public partial class Remove_CodeKol_From_Moein : Migration
    {
        /// <summary>
        /// Empty constructor; the Up and Down steps live in the other part of this partial class,
        /// found by the Migration attribute's identifier.
        /// </summary>
        public Remove_CodeKol_From_Moein()
        {
        }
    }
}
