/*
 * Validates SCL, SCD and ICD files by running an external validator executable against the
 * matching schema and turning its exit code and error file into static results. Each IsValid
 * method passes a file and a schema to ValidateFile. ValidateFile resets the messages, chooses the
 * folder for the error file, starts the process and waits for it to exit. On failure the error
 * file is read line by line into ValidationErrs, while LastErrorMessages keeps a short summary.
 * All state is static and shared, so the results describe the most recent call.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Siprotec.SclNET;
using Trace = Siemens.PTD.Trace;
using TraceSwitch = Siemens.PTD.TraceSwitch;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers;

public sealed class SclValidator
{
    #region attributes

    public const string ValidatorExeName = @"XMLValidator.exe";
    public const string ValidatorOutPutFileName = @"ValidationErrors.txt";

    /// <summary>
    /// Built once when the type is first used, from the registry schema root plus the preset's
    /// relative paths; later preset changes reach them only if these public fields are reassigned.
    /// </summary>
    public static string SclSchemaPath = FenbeliaRegReader.Instance.XMLSchemaPath + ConfPresetManager.Instance.Preset.ValidationPreset.RelativeSCLSchemaPath;
    public static string ScdSchemaPath = FenbeliaRegReader.Instance.XMLSchemaPath + ConfPresetManager.Instance.Preset.ValidationPreset.RelativeSCDSchemaPath;
    public static string IcdSchemaPath = FenbeliaRegReader.Instance.XMLSchemaPath + ConfPresetManager.Instance.Preset.ValidationPreset.RelativeICDSchemaPath;

    private static TraceSwitch s_TraceSwitch_ValidationTimes =
        new TraceSwitch("FENBELIA_IEC61850TraceSwitch_SclValidation",
            "Shows SclSchema validation Times when active");

    private static TraceSwitch s_TraceSwitch_Validation =
        new TraceSwitch("FENBELIA_IEC61850TraceSwitch_SclValidationTimes",
            "Shows SclSchema validation Infos when active");

    /// <summary>
    /// Result of the latest run; ValidationHandler also sets it.
    /// </summary>
    private static bool s_ValidationErrorOccured;

    // ErrorMessages returned by the validator, for later acces by the calling methods
    private static StringCollection s_lastErrorMessages = new();

    // Flag for termination after the first error occurence has been detected
    private static bool s_stopAfterFirstError = true;

    // The validation results as validation error messages
    private static StringCollection s_validationErrs = new();

    #endregion

    #region constructors

    private SclValidator()
    {
    }

    #endregion

    #region properties

    public static bool ValidationErrorOcuured => s_ValidationErrorOccured;

    public static StringCollection LastErrorMessages => s_lastErrorMessages;

    /// <summary>
    /// Only stored here; ValidateFile does not read it.
    /// </summary>
    public static bool StopAfterFirstError
    {
        get => s_stopAfterFirstError;
        set => s_stopAfterFirstError = value;
    }

    public static StringCollection ValidationErrs => s_validationErrs;

    #endregion

    #region methods

    public static bool IsValidScd(string path)
    {
        return ValidateFile(path, ScdSchemaPath);
    }

    public static bool IsValidIcd(string path)
    {
        return ValidateFile(path, IcdSchemaPath);
    }

    public static bool IsValidScl(string path)
    {
        return ValidateFile(path, SclSchemaPath);
    }

    /// <summary>
    /// Has the signature of an XmlSchema validation event handler. It traces the severity and
    /// message, records the message and marks the run as failed. ValidateFile does not attach it.
    /// </summary>
    public static void ValidationHandler(object sender, ValidationEventArgs args)
    {
        Trace.WriteLineIf(s_TraceSwitch_Validation.TraceInfo, "***Validation error");
        Trace.WriteLineIf(s_TraceSwitch_Validation.TraceError, "\tSeverity: " + args.Severity);
        Trace.WriteLineIf(s_TraceSwitch_Validation.TraceError, "\tMessage : " + args.Message);

        s_lastErrorMessages.Add(args.Message);

        s_ValidationErrorOccured = true;
    }

    private static bool ValidateFile(string path, string schema)
    {
        // clear the error message lines
        s_lastErrorMessages.Clear();
        // The summary header naming the file goes in before the run, so a failed run reports it
        // first.
        s_lastErrorMessages.Add("\r\nDie Datei: " + path + " ist ungültig.\r\n\r\nDetails siehe ValidationErrors.txt\r\n");

        s_ValidationErrorOccured = false;

        Trace.WriteLineIf(s_TraceSwitch_Validation.TraceInfo,
            "Validating file: " + path + " against schema: " + schema, "SclValidator.Validate");

        var validationStartTime = DateTime.Now;

        var tempPath = "C:\\Temp";
        var projectFilePath = string.Empty;
        if (ProjectFileManager.Instance.IEC61850StationInfo != null)
        {
            projectFilePath = ProjectFileManager.Instance.IEC61850StationInfo.Path;
        }

        // Keeps the project path up to and including its last backslash. With no project loaded,
        // or no backslash, LastIndexOf gives -1, the length becomes 0 and C:\Temp stays in use.
        projectFilePath = projectFilePath.Substring(0, projectFilePath.LastIndexOf(@"\") + 1);

        if (projectFilePath.Length > 0)
        {
            tempPath = projectFilePath;
        }

        if (!Directory.Exists(tempPath))
        {
            Directory.CreateDirectory(tempPath);
        }

        // tempPath now names the error file the validator writes, which ParseValidationErrFile
        // reads back.
        tempPath += @"\" + ValidatorOutPutFileName;
        
        // take the current UI culture as the language of the validation messages
        var culture = Thread.CurrentThread.CurrentUICulture;
        
        var validator = new Process();
        validator.StartInfo.UseShellExecute = false;
        validator.StartInfo.FileName = FenbeliaRegReader.Instance.XMLValidatorPath + ValidatorExeName;
        validator.StartInfo.CreateNoWindow = true;

        // Schema, error file and input path are each wrapped in double quotes so that paths with
        // spaces stay whole. The UI culture name, for example de-DE, sets the message language.
        validator.StartInfo.Arguments =
            @"-v=always -n -s -f -x=""" + schema + @""" -e=""" + tempPath + @""" -l=" + culture.Name + @" """ + path +
            @"""";

        try
        {
            validator.Start();

            // Blocks the calling thread without a timeout until the validator exits.
            validator.WaitForExit();
            var error = validator.ExitCode;

            // Any non-zero exit code counts as failure; only zero counts as success.
            s_ValidationErrorOccured = error != 0;
        }
        catch (ObjectDisposedException)
        {
        }
        catch (Exception e)
        {
            // Any other failure to start or wait, such as a missing executable, replaces the
            // messages with the exception text and executable path and returns false without
            // reading the error file.
            s_lastErrorMessages.Clear();
            s_lastErrorMessages.Add(e.Message + ":\r\n" + validator.StartInfo.FileName + "\r\n");
            return false;
        }

        // An ObjectDisposedException above leaves the flag false, so the call then returns true.
        if (s_ValidationErrorOccured)
        {
            ParseValidationErrFile(tempPath);
        }

        return !s_ValidationErrorOccured;
    }

    /// <summary>
    /// Appends every line of the error file to ValidationErrs. ValidateFile clears only
    /// LastErrorMessages, so lines from earlier failed runs remain. A read failure goes to the
    /// console and the trace and is otherwise ignored.
    /// </summary>
    private static void ParseValidationErrFile(string path)
    {
        string line;

        try
        {
            // Open the text file using a stream reader.
            using (var sr = new StreamReader(path))
            {
                // Read the file line by line and collect the lines as validation errors.
                while ((line = sr.ReadLine()) != null)
                {
                    s_validationErrs.Add(line);
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("The file could not be read:");
            Console.WriteLine(e.Message);

            Trace.WriteLineIf(true, e.Message);
        }
    }

    #endregion
}
