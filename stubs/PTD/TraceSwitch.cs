// Stand-in for the outside Siemens.PTD library: a named trace switch whose level comes from the
// <system.diagnostics><switches> section of the program's .config file (as System.Diagnostics.TraceSwitch).
using System;
using System.Diagnostics;

namespace Siemens.PTD
{
  [Serializable]
  public class TraceSwitch
  {
    private TraceLevel m_level;

    public TraceSwitch(string displayName, string description)
    {
      m_level = new System.Diagnostics.TraceSwitch(displayName, description).Level;
    }

    public bool TraceError { get { return m_level >= TraceLevel.Error; } }
    public bool TraceWarning { get { return m_level >= TraceLevel.Warning; } }
    public bool TraceInfo { get { return m_level >= TraceLevel.Info; } }
    public bool TraceVerbose { get { return m_level >= TraceLevel.Verbose; } }
  }
}
