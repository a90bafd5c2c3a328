/*
 * Flat record of one customer's details for printing: names, phone, fax and mobile numbers,
 * addresses, balance and credit amounts, role flags and linked group, supervisor and visitor
 * identifiers. It holds no logic, and every member is a plain auto-property. Whatever fills it
 * decides consistency, such as whether FullName agrees with Name and Family.
 */
using System;

namespace PacketParser.Entities
{
	public class CustomerForPrintModel
	{
		public Guid TafsilGroupGuid { get; set; }
		public string FullName { get; set; }
		/// <summary>
		/// AreaGuid, RoleGuid and TitleGuid are nullable and may be absent, unlike the supervisor,
		/// group and visitor identifiers, which are plain Guids and always hold a value.
		/// </summary>
		public Guid? AreaGuid { get; set; }
		public string Name { get; set; }
		public string Family { get; set; }
		public Guid SupervisorGuid { get; set; }
		public string Tel1 { get; set; }
		public string Tel2 { get; set; }
		public string Fax { get; set; }
		public string Mob1 { get; set; }
		public string Mob2 { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string Description { get; set; }
		public string Zip { get; set; }
		public decimal Account { get; set; }
		public Guid? RoleGuid { get; set; }
		public bool Status { get; set; }
		public decimal EtebarCheck { get; set; }
		public string EghtesadiNo { get; set; }
		public string CodeMeli { get; set; }
		public string Company { get; set; }
		public string Job { get; set; }
		public decimal Etebar { get; set; }
		public long LongCode { get; set; }
		public DateTime DateM { get; set; }
		public string Password { get; set; }
		public string User { get; set; }
		public bool IsBazaryab { get; set; }
		public bool IsSupervisor { get; set; }
		public bool IsEtebari { get; set; }
		public Guid Guid { get; set; }
		public DateTime Modified { get; set; }
		public string Location { get; set; }
		public Guid GroupGuid { get; set; }
		public Guid? TitleGuid { get; set; }
		public Guid VisitorGuid { get; set; }
		public decimal BPercent { get; set; }
		public string Email { get; set; }
	}
}
