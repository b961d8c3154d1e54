/*
 * Declares a void delegate that takes five generically typed arguments, placed in the System
 * namespace.
 */
using System;

namespace System
{
    public delegate void Action<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
}
