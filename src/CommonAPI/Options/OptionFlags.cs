/*
 * Bit flags that can be combined, e.g. Option1 | Option3 gives 5.
 */
using System;

namespace CommonAPI.Options
{
    [FlagsAttribute]
    public enum OptionFlags
    {
        Option1   =  0x0001,
        Option2   =  0x0002,
        Option3   =  0x0004,
    }

}
