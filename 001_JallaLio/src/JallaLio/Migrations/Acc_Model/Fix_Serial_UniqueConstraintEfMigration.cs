/*
 * Declares an Entity Framework Core migration class with an empty constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

public partial class Fix_Serial_UniqueConstraint : Migration
{
    /// <summary>
    /// Parameterless constructor lets EF Core instantiate the migration through reflection.
    /// </summary>
    public Fix_Serial_UniqueConstraint()
    {
    }
}
