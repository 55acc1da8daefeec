/*
 * Holds a parameter name, value and integer type for GetDbDbParameterArrayFrom; the type is -1
 * when omitted.
 */
using System;

namespace Selnetix.DataBase
{
    public class ParamsInfo
    {
        public ParamsInfo(string parameterName, object parameterValue, int parameterType = -1)
        {
            Name = parameterName;
            Value = parameterValue;
            Type = parameterType;
        }
        public string Name { get; private set; }
        public object Value { get; private set; }
        public int Type { get; private set; }
    }
}
