using System;
using System.Data;

namespace AccountingUi.Setting.ApllicationSettings.Company
{
    /// <summary>
    /// The data set of the company-attribute windows (FRMCompanyMain, FRMCompanyADD): the attribute types
    /// (sp_Type_SelectAll: ID, FAName) that the type box lists, and the attributes with their type names
    /// (sp_UserATT_JoinWithType: Name, Type, TypeName, Value) that the grid shows; the windows fill both by their
    /// procedures.
    /// </summary>
    public class DsSetting : DataSet
    {
        public DsSetting()
        {
            DataSetName = nameof(DsSetting);
            Type = NewTable("Type", ("ID", typeof(short)), ("FAName", typeof(string)));
            sp_UserATT_JoinWithType = NewTable(nameof(sp_UserATT_JoinWithType), ("Name", typeof(string)), ("Type", typeof(short)),
                ("TypeName", typeof(string)), ("Value", typeof(object)));
        }

        public DataTable Type { get; }

        public DataTable sp_UserATT_JoinWithType { get; }

        private DataTable NewTable(string name, params (string Name, Type Type)[] columns)
        {
            var table = new DataTable(name);
            foreach (var column in columns)
                table.Columns.Add(column.Name, column.Type);
            Tables.Add(table);
            return table;
        }
    }
}
