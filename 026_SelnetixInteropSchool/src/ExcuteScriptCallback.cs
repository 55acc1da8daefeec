/*
 * Declares a callback delegate taking total and current counts plus an Action.
 */
using System;

namespace Selnetix.Interop.School
{
    public delegate void ExcuteScriptCallback(int totalCount, int currentCount,Action callBack);
}
