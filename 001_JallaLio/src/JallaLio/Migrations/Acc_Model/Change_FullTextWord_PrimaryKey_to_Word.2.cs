using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
	/// <inheritdoc />
	[DbContext(typeof(Acc_ModelContext))]
	[Migration("20230424155337_Change_FullTextWord_PrimaryKey_to_Word")]
	public partial class Change_FullTextWord_PrimaryKey_to_Word : Migration
	{
	}
}
