using System;
using System.Linq;

namespace EPLCPluginCommon
{
    /// <summary>
    /// Sorts IEC 61131-3 elementary data types into their generic types.
    /// </summary>
    public static class IECValidationHelper
    {
        private static readonly string[] RealTypes = { "REAL", "LREAL" };

        private static readonly string[] NumericTypes = RealTypes.Concat(new[] { "SINT", "INT", "DINT", "LINT", "USINT", "UINT", "UDINT", "ULINT" }).ToArray();

        /// <summary>
        /// Checks whether the type is of ANY_NUM: the signed and unsigned integers and the reals.
        /// </summary>
        /// <param name="dataType">IEC type name, in any case.</param>
        /// <returns>True for a numeric type.</returns>
        public static bool IsIECNumericType(string dataType)
        {
            return NumericTypes.Contains(dataType, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks whether the type is of ANY_REAL.
        /// </summary>
        /// <param name="dataType">IEC type name, in any case.</param>
        /// <returns>True for REAL and LREAL.</returns>
        public static bool IsIECFloatingPointType(string dataType)
        {
            return RealTypes.Contains(dataType, StringComparer.OrdinalIgnoreCase);
        }
    }
}
