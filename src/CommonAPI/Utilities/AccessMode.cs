/*
 * A Flags enum with power-of-two values that combine bitwise, so Read | Write is 3 and Read |
 * Execute is 5.
 */
using System;

namespace CommonAPI.Utilities
{
    [Flags]
    public enum AccessMode
    {
        Read = 1,
        Write = 2,
        Execute = 4,
    }
}
