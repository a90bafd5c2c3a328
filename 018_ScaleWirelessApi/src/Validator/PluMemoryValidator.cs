/*
 * Checks a writable PLU memory entry field by field: product code, price and name each produce
 * their own result, and the three are merged into one result whose value becomes true only when
 * none of them reported an error. A null entry throws ArgumentNullException; the field checks add
 * errors rather than throw, so every problem is reported together.
 */
namespace ScaleWirelessApi.Validator
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Scale.Entities;
    using System;
    using System.Collections.Generic;

    public class PluMemoryValidator : BaseValidator<PluWritableMemory>
    {
        public override ReturnedSaveFuncInfoWithValue<bool> Validate(PluWritableMemory value)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            List<ReturnedSaveFuncInfo> processes = new List<ReturnedSaveFuncInfo>();
            ReturnedSaveFuncInfoWithValue<bool> funcInfo = new ReturnedSaveFuncInfoWithValue<bool>();
            funcInfo.value = false;
            processes.Add(ValidateProductCode(value.ProductCode));
            processes.Add(ValidatePrice(value.Price));
            processes.Add(ValidateName(value.Name));
            foreach (var process in processes)
            {
                // HasError below is read only after all three results have been merged here.
                funcInfo.AddReturnedValue(process, ReturnedState.None);
            }

            if (!funcInfo.HasError)
            {
                funcInfo.value = true;
            }

            return funcInfo;
        }

        private ReturnedSaveFuncInfo ValidateProductCode(string productCode)
        {
            ReturnedSaveFuncInfo returnedFunc = new ReturnedSaveFuncInfo();
            var charCount = 1;
            // A null code is an error, while an empty string passes the loop below with no errors.
            if (productCode == null)
            {
                returnedFunc.AddError(
                    "Development error: Please fill the product code. It can be an empty string");
                return returnedFunc;
            }

            // Each non-digit character adds its own error, so "12a4b" yields two; char.IsDigit
            // also accepts non-ASCII decimal digits.
            foreach (var ch in productCode)
            {
                if (!char.IsDigit(ch))
                {
                    returnedFunc.AddError("خطای اعتبار سنجی کد کالا\r\n" + productCode +
                                          $"کاراکتر({ch}) عدد نیست");
                }

                charCount += 1;
            }

            // charCount starts at 1, so at most five characters pass: "12345" ends at 6 and
            // passes, "123456" ends at 7 and fails.
            if (charCount > 6)
            {
                returnedFunc.AddError("تعداد کاراکترهای کد محصول باید کمتر یا مساوی 5 باشد\r\n" +
                                      productCode);
            }

            return returnedFunc;
        }

        private ReturnedSaveFuncInfo ValidatePrice(int price)
        {
            ReturnedSaveFuncInfo returnedFunc = new ReturnedSaveFuncInfo();
            // A negative price adds this error and, since ToString yields a leading minus, a
            // non-digit error from the loop as well.
            if (price < 0)
            {
                returnedFunc.AddError("مبلغ نمیتواند منفی باشد\r\n" +
                                      $"{price}");
            }

            var charCount = 1;
            var priceString = price.ToString();
            for (int i = 0; i < priceString.Length; i++)
            {
                if (!char.IsDigit(priceString[i]))
                {
                    // charCount here is the 1-based position of the offending character.
                    returnedFunc.AddError($"{charCount}مین کاراکتر عدد نیست\r\n" +
                                          $"{price}");
                }

                charCount += 1;
            }

            // Up to eight characters pass: 99999999 ends at 9, 100000000 ends at 10 and fails; a
            // minus sign counts as a character.
            if (charCount > 9)
            {
                returnedFunc.AddError("تعداد کاراکترهای مبلغ باید کمتر یا مساوی 8 باشد\r\n" +
                                      $"{price}");
            }

            return returnedFunc;
        }

        private ReturnedSaveFuncInfo ValidateName(string name)
        {
            ReturnedSaveFuncInfo returnedFunc = new ReturnedSaveFuncInfo();
            // A null name counts as valid; only its length is checked.
            if (name == null)
            {
                return returnedFunc;
            }
            // Names up to 200 characters pass; 201 adds an error.
            if (name.Length > 200)
            {
                returnedFunc.AddError("تعداد کاراکترهای نام باید کمتر یا مساوی 10 باشد\r\n" + name);
            }

            return returnedFunc;
        }
    }
}
