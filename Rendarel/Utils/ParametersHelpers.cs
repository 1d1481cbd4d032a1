/*
 * Checks a text typed for a parameter against that parameter's data kind and its min, max and
 * capacity limits. It returns whether the value is accepted and gives at most one localized
 * message. A parse failure wins over any range or length problem.
 */
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Targeting;
using Rendarel.Resources;

namespace Rendarel.Utils
{
    public static class ParametersHelpers
    {
        public static bool IsValidValueForVariable(Parameter parameter, string parameterValue, bool conversionZoneUomApplied, out string validationError)
        {
            // Null is always rejected, but an empty string is accepted for password kinds, so a
            // password can be cleared.
            if(parameterValue == null || (!parameter.DataKind.MatchWith(DataKind.Password) && string.IsNullOrEmpty(parameterValue)))
            {
                validationError = RendarelStrings.EmptyValueIsInvalid;
                return false; //no value inserted
            }

            string parseError = null;
            // TryParseValue reports failure by returning a non-blank error text; unionValue is
            // still passed to ValidateValue below even when parsing failed.
            var parsedValue = DataTypeConverter.TryParseValue(parameterValue, parameter.DataKind, out ValueUnion unionValue);
            if(!string.IsNullOrWhiteSpace(parsedValue))
            {
                parseError = RendarelStrings.InsertedValueIsNotValid;                
            }

            //validate
            var validationRes = DataTypeConverter.ValidateValue(unionValue, parameter.DataKind, parameter.Min?.Value, parameter.Max?.Value, parameter.Watch.Capacity);
            // For example, with a parse error and an out-of-range result, only
            // InsertedValueIsNotValid is reported.
            validationError = !string.IsNullOrWhiteSpace(parseError) ? parseError : validationRes;
            return string.IsNullOrWhiteSpace(validationError);
        }
    }
}
