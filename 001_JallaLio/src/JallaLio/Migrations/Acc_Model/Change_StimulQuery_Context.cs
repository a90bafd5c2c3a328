using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model;

/// <summary>
/// The Change_StimulQuery_Context.
/// Implements the <see cref="Migration" />.
/// </summary>
/// <seealso cref="Migration" />
public partial class Change_StimulQuery_Context : Migration
{
}
