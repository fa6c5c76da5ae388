/*
 * Tags are numbered from 1, so default(JSONBinaryTag), which is 0, names no member.
 */
using System;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
