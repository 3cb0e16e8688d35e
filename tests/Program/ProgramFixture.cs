using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Xunit;
using Xunit.Abstractions;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

[assembly: TestCollectionOrderer("Tests.Program.ProgramLastOrderer", "Tests")]

namespace Tests.Program
{
  /// <summary>
  /// The program as Main starts it, once for all tests of the "Program" collection: MainFrame on a copy of the
  /// sample station, on its own UI thread. Its views stay subscribed to the logic library's singletons until the
  /// process ends, as in the program, so this collection runs after all others.
  /// </summary>
  public class ProgramFixture : IDisposable
  {
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "ProgramTests_" + Guid.NewGuid().ToString("N"));
    public MainFrame Frame;
    readonly Thread m_Ui;
    readonly ManualResetEvent m_Started = new ManualResetEvent(false);
    Exception m_Error;

    public static string StationFolder
    {
      get { return Path.Combine(Path.GetDirectoryName(typeof(ProgramFixture).Assembly.Location), "..", "..", "..", "..", "stubs", "Station"); }
    }

    public ProgramFixture()
    {
      Directory.CreateDirectory(Folder);
      foreach (string file in Directory.GetFiles(StationFolder))
        File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
      // The sample project's paths are relative to the folder the program is started in.
      Directory.SetCurrentDirectory(Folder);
      // Messages go to the reporter page instead of modal boxes.
      MessageBox.Dialog = false;
      MessageBox.Report = true;
      m_Ui = new Thread(delegate()
      {
        // As Main does: an exception on the UI thread goes to a handler instead of ending the program.
        Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
        {
          if (m_Error == null)
            m_Error = e.Exception;
          m_Started.Set();
        };
        try
        {
          ConstructorInfo ctor = typeof(MainFrame).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
            new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(bool) }, null);
          Frame = (MainFrame)ctor.Invoke(new object[] { "SampleStation.kpf", string.Empty, string.Empty, string.Empty, false });
          Frame.Shown += delegate
          {
            // Without a window manager nothing activates the new window: do what it would do.
            if (Frame.Tag == null && m_Error == null)
              Call(Frame, "OnActivated", EventArgs.Empty);
            m_Started.Set();
          };
          Application.Run(Frame);
        }
        catch (Exception e)
        {
          m_Error = e;
          m_Started.Set();
        }
      });
      m_Ui.SetApartmentState(ApartmentState.STA);
      m_Ui.IsBackground = true;
      m_Ui.Start();
      if (!m_Started.WaitOne(TimeSpan.FromMinutes(3)) || m_Error != null)
        throw new InvalidOperationException("the program did not start", m_Error);
    }

    /// <summary>Runs code on the program's UI thread, as a user's action would, and lets queued messages run after it.</summary>
    public T Invoke<T>(Func<T> action)
    {
      T result = (T)Frame.Invoke(action);
      Frame.Invoke(new MethodInvoker(Application.DoEvents));
      if (m_Error != null)
        throw new InvalidOperationException("the program failed", m_Error);
      return result;
    }

    public void Invoke(Action action)
    {
      Invoke<object>(delegate { action(); return null; });
    }

    public static object Field(object owner, string name)
    {
      for (Type t = owner.GetType(); t != null; t = t.BaseType)
      {
        FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        if (f != null)
          return f.GetValue(owner);
      }
      throw new MissingFieldException(owner.GetType().Name, name);
    }

    public static object Call(object owner, string name, params object[] args)
    {
      for (Type t = owner.GetType(); t != null; t = t.BaseType)
        foreach (MethodInfo m in t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
          if (m.Name == name && m.GetParameters().Length == args.Length)
            return m.Invoke(owner, args);
      throw new MissingMethodException(owner.GetType().Name, name);
    }

    public void Dispose()
    {
      try
      {
        if (Frame != null && Frame.IsHandleCreated)
          Frame.BeginInvoke(new MethodInvoker(Frame.Close));
        m_Ui.Join(TimeSpan.FromMinutes(1));
      }
      catch (InvalidOperationException)
      {
      }
    }
  }

  [CollectionDefinition("Program")]
  public class ProgramCollection : ICollectionFixture<ProgramFixture>
  {
  }

  /// <summary>Runs the "Program" collection after all others (see ProgramFixture).</summary>
  public class ProgramLastOrderer : ITestCollectionOrderer
  {
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
      return testCollections.OrderBy(c => c.DisplayName == "Program" ? 1 : 0).ToList();
    }
  }
}
