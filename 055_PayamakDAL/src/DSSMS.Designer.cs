using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PayamakDAL
{
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSSMS : DataSet
    {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PhoneBook_GroupRow : DataRow
        {

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetByte3Null()
            {
                this[this.tablePhoneBook_Group.Byte3Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsByte4Null()
            {
                return this.IsNull(this.tablePhoneBook_Group.Byte4Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetByte4Null()
            {
                this[this.tablePhoneBook_Group.Byte4Column] = Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class PhoneBook_TitleRow : DataRow
        {

            private PhoneBook_TitleDataTable tablePhoneBook_Title;

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal PhoneBook_TitleRow(DataRowBuilder rb) :
                    base(rb)
            {
                this.tablePhoneBook_Title = ((PhoneBook_TitleDataTable)(this.Table));
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public short ID
            {
                get
                {
                    return ((short)(this[this.tablePhoneBook_Title.IDColumn]));
                }
                set
                {
                    this[this.tablePhoneBook_Title.IDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Name
            {
                get
                {
                    return ((string)(this[this.tablePhoneBook_Title.NameColumn]));
                }
                set
                {
                    this[this.tablePhoneBook_Title.NameColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool ST
            {
                get
                {
                    return ((bool)(this[this.tablePhoneBook_Title.STColumn]));
                }
                set
                {
                    this[this.tablePhoneBook_Title.STColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Field1
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tablePhoneBook_Title.Field1Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'Field1\' in table \'PhoneBook_Title\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tablePhoneBook_Title.Field1Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Field2
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tablePhoneBook_Title.Field2Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'Field2\' in table \'PhoneBook_Title\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tablePhoneBook_Title.Field2Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Field3
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tablePhoneBook_Title.Field3Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'Field3\' in table \'PhoneBook_Title\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tablePhoneBook_Title.Field3Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Field4
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tablePhoneBook_Title.Field4Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'Field4\' in table \'PhoneBook_Title\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tablePhoneBook_Title.Field4Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Field5
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tablePhoneBook_Title.Field5Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'Field5\' in table \'PhoneBook_Title\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tablePhoneBook_Title.Field5Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsField1Null()
            {
                return this.IsNull(this.tablePhoneBook_Title.Field1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetField1Null()
            {
                this[this.tablePhoneBook_Title.Field1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsField2Null()
            {
                return this.IsNull(this.tablePhoneBook_Title.Field2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetField2Null()
            {
                this[this.tablePhoneBook_Title.Field2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsField3Null()
            {
                return this.IsNull(this.tablePhoneBook_Title.Field3Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetField3Null()
            {
                this[this.tablePhoneBook_Title.Field3Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsField4Null()
            {
                return this.IsNull(this.tablePhoneBook_Title.Field4Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetField4Null()
            {
                this[this.tablePhoneBook_Title.Field4Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsField5Null()
            {
                return this.IsNull(this.tablePhoneBook_Title.Field5Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetField5Null()
            {
                this[this.tablePhoneBook_Title.Field5Column] = Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class SMSAutoAnswerRow : DataRow
        {

            private SMSAutoAnswerDataTable tableSMSAutoAnswer;

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal SMSAutoAnswerRow(DataRowBuilder rb) :
                    base(rb)
            {
                this.tableSMSAutoAnswer = ((SMSAutoAnswerDataTable)(this.Table));
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ID
            {
                get
                {
                    return ((int)(this[this.tableSMSAutoAnswer.IDColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.IDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Answer_Mesage
            {
                get
                {
                    return ((string)(this[this.tableSMSAutoAnswer.Answer_MesageColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_MesageColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Answer_Message_AfterDate
            {
                get
                {
                    return ((string)(this[this.tableSMSAutoAnswer.Answer_Message_AfterDateColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_Message_AfterDateColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Answer_Message_BeforeDate
            {
                get
                {
                    return ((string)(this[this.tableSMSAutoAnswer.Answer_Message_BeforeDateColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_Message_BeforeDateColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Answer_Message_Max
            {
                get
                {
                    return ((string)(this[this.tableSMSAutoAnswer.Answer_Message_MaxColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_Message_MaxColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public short Answer_Type
            {
                get
                {
                    return ((short)(this[this.tableSMSAutoAnswer.Answer_TypeColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_TypeColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public short Answer_Type_AfterDate
            {
                get
                {
                    return ((short)(this[this.tableSMSAutoAnswer.Answer_Type_AfterDateColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_Type_AfterDateColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public short Answer_Type_BeforeDate
            {
                get
                {
                    return ((short)(this[this.tableSMSAutoAnswer.Answer_Type_BeforeDateColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_Type_BeforeDateColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public short Answer_Type_Max
            {
                get
                {
                    return ((short)(this[this.tableSMSAutoAnswer.Answer_Type_MaxColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_Type_MaxColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int Answer_Count
            {
                get
                {
                    return ((int)(this[this.tableSMSAutoAnswer.Answer_CountColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_CountColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int Answer_Max
            {
                get
                {
                    return ((int)(this[this.tableSMSAutoAnswer.Answer_MaxColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Answer_MaxColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public System.DateTime Date_End
            {
                get
                {
                    return ((System.DateTime)(this[this.tableSMSAutoAnswer.Date_EndColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Date_EndColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public System.DateTime Date_Start
            {
                get
                {
                    return ((System.DateTime)(this[this.tableSMSAutoAnswer.Date_StartColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.Date_StartColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public System.DateTime DateM
            {
                get
                {
                    return ((System.DateTime)(this[this.tableSMSAutoAnswer.DateMColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.DateMColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string DateSH
            {
                get
                {
                    return ((string)(this[this.tableSMSAutoAnswer.DateSHColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.DateSHColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string InComeMessage
            {
                get
                {
                    return ((string)(this[this.tableSMSAutoAnswer.InComeMessageColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.InComeMessageColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool ST
            {
                get
                {
                    return ((bool)(this[this.tableSMSAutoAnswer.STColumn]));
                }
                set
                {
                    this[this.tableSMSAutoAnswer.STColumn] = value;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class SMSDeleteRow : DataRow
        {

            private SMSDeleteDataTable tableSMSDelete;

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal SMSDeleteRow(DataRowBuilder rb) :
                    base(rb)
            {
                this.tableSMSDelete = ((SMSDeleteDataTable)(this.Table));
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ID
            {
                get
                {
                    return ((int)(this[this.tableSMSDelete.IDColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.IDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Message
            {
                get
                {
                    return ((string)(this[this.tableSMSDelete.MessageColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.MessageColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Number
            {
                get
                {
                    return ((string)(this[this.tableSMSDelete.NumberColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.NumberColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string FixMessage
            {
                get
                {
                    return ((string)(this[this.tableSMSDelete.FixMessageColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.FixMessageColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public System.DateTime DateM
            {
                get
                {
                    return ((System.DateTime)(this[this.tableSMSDelete.DateMColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.DateMColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string DateSH
            {
                get
                {
                    return ((string)(this[this.tableSMSDelete.DateSHColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.DateSHColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int CustomerID
            {
                get
                {
                    try
                    {
                        return ((int)(this[this.tableSMSDelete.CustomerIDColumn]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'CustomerID\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.CustomerIDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string CustomerName
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableSMSDelete.CustomerNameColumn]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'CustomerName\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.CustomerNameColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string RStr1
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableSMSDelete.RStr1Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'RStr1\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.RStr1Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string RStr2
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableSMSDelete.RStr2Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'RStr2\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.RStr2Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string RStr3
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableSMSDelete.RStr3Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'RStr3\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.RStr3Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string RStr4
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableSMSDelete.RStr4Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'RStr4\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.RStr4Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string RStr5
            {
                get
                {
                    try
                    {
                        return ((string)(this[this.tableSMSDelete.RStr5Column]));
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column \'RStr5\' in table \'SMSDelete\' is DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableSMSDelete.RStr5Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public short BoxType
            {
                get
                {
                    return ((short)(this[this.tableSMSDelete.BoxTypeColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.BoxTypeColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public System.DateTime DeleteDateM
            {
                get
                {
                    return ((System.DateTime)(this[this.tableSMSDelete.DeleteDateMColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.DeleteDateMColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string DeleteDateSH
            {
                get
                {
                    return ((string)(this[this.tableSMSDelete.DeleteDateSHColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.DeleteDateSHColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool ST
            {
                get
                {
                    return ((bool)(this[this.tableSMSDelete.STColumn]));
                }
                set
                {
                    this[this.tableSMSDelete.STColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsCustomerIDNull()
            {
                return this.IsNull(this.tableSMSDelete.CustomerIDColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetCustomerIDNull()
            {
                this[this.tableSMSDelete.CustomerIDColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsCustomerNameNull()
            {
                return this.IsNull(this.tableSMSDelete.CustomerNameColumn);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetCustomerNameNull()
            {
                this[this.tableSMSDelete.CustomerNameColumn] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRStr1Null()
            {
                return this.IsNull(this.tableSMSDelete.RStr1Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRStr1Null()
            {
                this[this.tableSMSDelete.RStr1Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRStr2Null()
            {
                return this.IsNull(this.tableSMSDelete.RStr2Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRStr2Null()
            {
                this[this.tableSMSDelete.RStr2Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRStr3Null()
            {
                return this.IsNull(this.tableSMSDelete.RStr3Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRStr3Null()
            {
                this[this.tableSMSDelete.RStr3Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRStr4Null()
            {
                return this.IsNull(this.tableSMSDelete.RStr4Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRStr4Null()
            {
                this[this.tableSMSDelete.RStr4Column] = Convert.DBNull;
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsRStr5Null()
            {
                return this.IsNull(this.tableSMSDelete.RStr5Column);
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void SetRStr5Null()
            {
                this[this.tableSMSDelete.RStr5Column] = Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SMSDraftRow : DataRow
        {

            private SMSDraftDataTable tableSMSDraft;

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal SMSDraftRow(DataRowBuilder rb) :
                    base(rb)
            {
                this.tableSMSDraft = ((SMSDraftDataTable)(this.Table));
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int ID
            {
                get
                {
                    return ((int)(this[this.tableSMSDraft.IDColumn]));
                }
                set
                {
                    this[this.tableSMSDraft.IDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Message
            {
                get
                {
                    return ((string)(this[this.tableSMSDraft.MessageColumn]));
                }
                set
                {
                    this[this.tableSMSDraft.MessageColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Number
            {
                get
                {
                    return ((string)(this[this.tableSMSDraft.NumberColumn]));
                }
                set
                {
                    this[this.tableSMSDraft.NumberColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string FixMessage
            {
                get
                {
                    return ((string)(this[this.tableSMSDraft.FixMessageColumn]));
                }
                set
                {
                    this[this.tableSMSDraft.FixMessageColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public System.DateTime DateM
            {
                get
                {
                    return ((System.DateTime)(this[this.tableSMSDraft.DateMColumn]));
                }
                set
                {
                    this[this.tableSMSDraft.DateMColumn] = value;
                }
            }
        }
    }
}
