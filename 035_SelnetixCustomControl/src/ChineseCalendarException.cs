/*
 * Exception type that carries only a message, for Chinese calendar errors.
 */
using System;

namespace Selnetix.CustomControl
{
  public class ChineseCalendarException : Exception
  {
    public ChineseCalendarException(string msg) : base(msg){ }
  }
}
