// Stand-in for the outside Siemens.PTD library: the trace facade over System.Diagnostics.Trace.
using System.Diagnostics;

namespace Siemens.PTD
{
  public static class Trace
  {
    public static bool AutoFlush
    {
      get { return System.Diagnostics.Trace.AutoFlush; }
      set { System.Diagnostics.Trace.AutoFlush = value; }
    }

    public static int IndentSize
    {
      get { return System.Diagnostics.Trace.IndentSize; }
      set { System.Diagnostics.Trace.IndentSize = value; }
    }

    public static TraceListenerCollection Listeners
    {
      get { return System.Diagnostics.Trace.Listeners; }
    }

    public static void WriteLine(object value)
    {
      System.Diagnostics.Trace.WriteLine(value);
    }

    public static void WriteLine(string message, string category)
    {
      System.Diagnostics.Trace.WriteLine(message, category);
    }

    public static void WriteLineIf(bool condition, object value)
    {
      System.Diagnostics.Trace.WriteLineIf(condition, value);
    }

    public static void WriteLineIf(bool condition, string message, string category)
    {
      System.Diagnostics.Trace.WriteLineIf(condition, message, category);
    }
  }
}
