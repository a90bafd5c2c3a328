/*
 * Stores and restores a ComboBox's selected value as a local setting. The value is written as text
 * inside a JSON model that also carries its EnDataType, and is read back by parsing that text into
 * the matching CLR type before assigning SelectedValue. SaveSelecetdValueAsync and
 * SetSelectedValueAsync must agree on the type used for each EnDataType, because the read side has
 * to produce a value equal to an item's value for the selection to match. Errors are logged, and
 * the save path also reports them in its result.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.ExtendedControls
{
    public class CustomeComboBox : ComboBox
    {
        public CustomeComboBox() : base()
        {
            
        }



        /// <summary>
        /// Does nothing when the key is empty or when no setting is stored. The parsed type follows
        /// the saved DataType: for example, a model with DataType Int and Value "42" sets
        /// SelectedValue to the int 42. Any exception, including a parse failure, is only logged,
        /// and the selection stays as it was.
        /// </summary>
        public async Task SetSelectedValueAsync(string contextGuid, string key)
        {
            try
            {

                if (string.IsNullOrEmpty(key))
                    return;

                var selected = await EntityCache.Business.LocalSettingBusiness.GetAsync(contextGuid, key);
                if (string.IsNullOrEmpty(selected))
                    return;

                var jsonObj = selected.FromJson<CustomeComoBoxModel>();

                switch (jsonObj.DataType)
                {
                    case EnDataType.TinyInt:
                        this.SelectedValue = jsonObj.Value.ParseToShort();
                        break;
                    case EnDataType.Int:
                        this.SelectedValue = jsonObj.Value.ParseToInt();
                        break;
                    case EnDataType.BigInt:
                        this.SelectedValue = jsonObj.Value.ParseToLong();
                        break;
                    // Decimal is read as float and Float as double, the same pairing the save side
                    // uses in its casts.
                    case EnDataType.Decimal:
                        this.SelectedValue = jsonObj.Value.ParseTofloat();
                        break;
                    case EnDataType.Float:
                        this.SelectedValue = jsonObj.Value.ParseToDouble();
                        break;
                    case EnDataType.Money:
                        this.SelectedValue = jsonObj.Value.ParseToDecimal();
                        break;
                    // Double and SmallInt leave SelectedValue unchanged.
                    case EnDataType.Double:
                        break;
                    case EnDataType.SmallInt:
                        break;
                    case EnDataType.UniqueId:
                        this.SelectedValue = Guid.Parse(jsonObj.Value);
                        break;
                    default:
                        break;
                }



            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Fills value.Value from the current selection and saves the model as JSON under
        /// contextGuid and key. The caller supplies the model with its DataType already set. A null
        /// selection or a null model returns an empty result without saving.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveSelecetdValueAsync(string contextGuid, string key, CustomeComoBoxModel value)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {


                if (this.SelectedValue == null || value == null)
                    return res;
                switch (value.DataType)
                {
                    // These are unboxing casts, so SelectedValue must hold exactly the named type.
                    // A boxed int under TinyInt throws InvalidCastException, which the catch logs
                    // and adds to the result.
                    case EnDataType.TinyInt:
                        value.Value = ((short)this.SelectedValue).ToString();
                        break;
                    case EnDataType.Int:
                        value.Value = ((int)this.SelectedValue).ToString();
                        break;
                    case EnDataType.BigInt:
                        value.Value = ((long)this.SelectedValue).ToString();
                        break;
                    case EnDataType.Decimal:
                        value.Value = ((float)this.SelectedValue).ToString();
                        break;
                    case EnDataType.Float:
                        value.Value = ((double)this.SelectedValue).ToString();
                        break;
                    case EnDataType.Money:
                        value.Value = ((decimal)this.SelectedValue).ToString();
                        break;
                    // For Double and SmallInt, Value keeps whatever the caller put in it before it
                    // is saved.
                    case EnDataType.Double:
                        break;
                    case EnDataType.SmallInt:
                        break;
                    case EnDataType.UniqueId:
                        value.Value = this.SelectedValue.ToString();
                        break;
                    default:
                        break;
                }

                res.AddReturnedValue(
                    await EntityCache.Business.LocalSettingBusiness.SaveAsync(contextGuid, key, value.ToStringJson()));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }

    public class CustomeComoBoxModel
    {
        public string Value { get; set; }

        public EnDataType DataType { get; set; }

        public CustomeComoBoxModel(EnDataType _type)
        {
            this.DataType = _type;
        }
    }
}
