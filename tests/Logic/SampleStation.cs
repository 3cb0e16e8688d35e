/*
 * Gives each test its own copy of the sample station files and opens them through the file
 * manager, the way a .kpf is opened in the program. The constructor finds stubs/Station by
 * climbing from the base directory, copies its files into a new temporary folder, rewrites the
 * .kpf's paths to point into that folder, and turns MessageBox.Dialog off. Open starts
 * SclFileManager.Instance on the .kpf. Dispose takes that shared singleton state down again in
 * order: command serializing and stacks, the file manager, the dialog flag, and last the folder.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.PTD.CommandHandling;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Tests.Logic
{
  /// <summary>
  /// A copy of the sample station (stubs/Station) in a temporary folder, its .kpf naming the
  /// copied files by their full paths; opened the way the program opens a .kpf.
  /// </summary>
  public sealed class SampleStation : IDisposable
  {
    public readonly string Folder;
    public readonly string Kpf;

    public SampleStation()
    {
      string source = AppDomain.CurrentDomain.BaseDirectory;
      // Climbs one directory per pass, trimming a trailing separator first, because
      // GetDirectoryName of a path ending in one returns the same folder rather than its parent.
      // If no ancestor holds stubs/Station, GetDirectoryName finally returns null and Path.Combine
      // throws ArgumentNullException.
      while (!Directory.Exists(Path.Combine(source, "stubs", "Station")))
        source = Path.GetDirectoryName(source.TrimEnd(Path.DirectorySeparatorChar));
      source = Path.Combine(source, "stubs", "Station");

      // The "N" format gives 32 hex digits without hyphens, so every instance gets a folder of its
      // own.
      Folder = Path.Combine(Path.GetTempPath(), "station" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Folder);
      // Only the top-level files are copied; subfolders of the stub are left out.
      foreach (string file in Directory.GetFiles(source))
        File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
      Kpf = Path.Combine(Folder, "SampleStation.kpf");
      // Every <Path>x</Path> becomes <Path>Folder\x</Path>; for example, Q01.icd turns into the
      // copy's full path. A path that is already rooted is kept as it is by Path.Combine. The .kpf
      // must be among the copied files, or ReadAllText throws.
      File.WriteAllText(Kpf, Regex.Replace(File.ReadAllText(Kpf), "<Path>([^<]*)</Path>",
        m => "<Path>" + Path.Combine(Folder, m.Groups[1].Value) + "</Path>"));
      // Dispose sets the flag back to true.
      MessageBox.Dialog = false;
    }

    public string Scd { get { return Path.Combine(Folder, "SampleStation.scd"); } }

    /// <summary>
    /// Returns the result of Startup for the copied .kpf, with ExitApplicationOnInitialError turned
    /// off.
    /// </summary>
    public bool Open()
    {
      UpdateStartup startup = new UpdateStartup();
      startup.ProjectFilePath = Kpf;
      startup.ExitApplicationOnInitialError = false;
      return SclFileManager.Instance.Startup(startup);
    }

    /// <summary>
    /// The command stacks are emptied and the file manager closed before the folder with the
    /// station files is deleted recursively.
    /// </summary>
    public void Dispose()
    {
      CommandManager.Instance.StopSerializing();
      CommandManager.Instance.ClearCurrentStacks();
      SclFileManager.Instance.Close();
      MessageBox.Dialog = true;
      Directory.Delete(Folder, true);
    }
  }
}
