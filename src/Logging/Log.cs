/*
 * Writes timestamped lines to the console, white for info, green for debug and red for errors. The
 * color change is global and stays set after each call. A null argument throws when ToString is
 * called on it.
 */
using System;

namespace IxsaTor.Logging
{
  static class Log
  {
    public static void Info(object obj)
    {
      Console.ForegroundColor = ConsoleColor.White;
      Console.Write(DateTime.Now.ToLongTimeString());
      Console.Write(": ");
      Console.WriteLine(obj.ToString());
    }

    public static void Debug(object obj)
    {
      Console.ForegroundColor = ConsoleColor.Green;
      Console.Write(DateTime.Now.ToLongTimeString());
      Console.Write(": ");
      Console.WriteLine(obj.ToString());
    }

    public static void Error(object obj)
    {
      Console.ForegroundColor = ConsoleColor.Red;
      Console.Write(DateTime.Now.ToLongTimeString());
      Console.Write(": ");
      Console.WriteLine(obj.ToString());
    }
  }
}
