/*
 * Turns null into DBNull.Value for ADO.NET parameters and passes every other value through
 * unchanged.
 */
using System;

namespace Peltavex.Utility.Helpers
{
    public static class SqlParameterHelper
    {
        public static object GetValue(object value)
        {
            if (value == null)
                return DBNull.Value;

            return value;
        }
    }
}
