/*
 * Undoable commands that switch an IED's memory allocation between an even static/dynamic split
 * and a static-only mode, plus a command that sets the S-Profile address parameter of a connected
 * access point. SetMemoryMode picks one child command from the requested mode and queues it. Its
 * Execute snapshots the project's need-update flags and the per-buffer memory values before the
 * child runs, so Undo can put both back after the child is undone. The memory commands keep only
 * the IED name and look the IED up again on every call. They add or remove the IED private of type
 * Siemens-EnableAutomaticMemoryAllocation. Initialize must succeed before Execute is called.
 */
using System;
using System.Collections;
using System.Globalization;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using TraceSwitch = Siemens.PTD.TraceSwitch;

namespace Siemens.Fenbelia.IEC61850Logic.Commands;

/// <summary>
/// Composite wrapper: Initialize queues one child per successful call, and Execute and Undo wrap
/// that child with project-wide snapshot and restore steps.
/// </summary>
[Serializable]
public class SetMemoryMode : CompositeCommand
{
    #region methods

    #region constructor

    public SetMemoryMode()
    {
        m_IEDName = string.Empty;
        m_IsUndoable = true;
        NameStringId = "Commands.SetMemoryMode";
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Set by Initialize as soon as ied is non-null, even if the child's Initialize then fails;
    /// empty before that.
    /// </summary>
    private string m_IEDName;

    /// <summary>
    /// Returns false on a null ied or when the chosen child's Initialize fails, and queues nothing
    /// in either case. Any mode other than StaticDynamic is handled as static-only.
    /// </summary>
    public bool Initialize(SclIED ied, MemoryMode mode)
    {
        if (ied == null)
        {
            return false;
        }

        m_IEDName = ied.name;

        m_Mode = mode;

        Command command = null;

        if (m_Mode == MemoryMode.StaticDynamic)
        {
            var setMemoryModeStaticDynamic = new SetMemoryModeStaticDynamic();
            if (!setMemoryModeStaticDynamic.Initialize(ied))
            {
                return false;
            }

            command = setMemoryModeStaticDynamic;
        }
        else
        {
            var setMemoryModeStaticOnly = new SetMemoryModeStaticOnly();
            if (!setMemoryModeStaticOnly.Initialize(ied))
            {
                return false;
            }

            command = setMemoryModeStaticOnly;
        }

        EnqueueCommand(command);

        return true;
    }

    #endregion

    #endregion

    public override bool  Execute()
    {
        // Snapshots are taken before base.Execute runs the child, so they hold the state Undo
        // returns to; Redo calls this method again and takes fresh snapshots.
        m_PreviousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();
        m_PreviousMemoryValues = StorePreviousValues(m_IEDName);

        var result = base.Execute();

        // The command on top of m_commandStack is checked after base.Execute. Static-only always
        // requests an update, and static/dynamic does so only when a percentage actually changed;
        // in either case this IED's need-update flag is set.
        if (m_commandStack.Peek() is IRequestUpdateIED { UpdateRequested: true })
        {
            ProjectFileManager.Instance.SetIedNeedUpdateFlag(m_IEDName, true);
        }

        return result;
    }

    public override bool Undo()
    {
        // The child is undone first, then the stored buffer values are written back, and finally
        // the whole need-update table is replaced, which also drops the flag set in Execute.
        var result = base.Undo();

        RestorePreviousValues(m_IEDName, m_PreviousMemoryValues);

        ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_PreviousUpdateFlags);

        return result;
    }

    public override bool Redo()
    {
        return Execute();
    }

    /// <summary>
    /// Walks the IED's memory privates by position, reads each one's key from part 0 and writes the
    /// value stored under that key into part 1. The loop runs previousValues.Count times, so the
    /// IED must still have at least that many memory privates. Returns without change if the IED is
    /// no longer found.
    /// </summary>
    private static void RestorePreviousValues(string iedName, Hashtable previousValues)
    {
        var ied = IEDTools.GetIEDByName(iedName);
        if (ied == null)
        {
            return;
        }

        var privates = MemoryModeTools.GetMemoryPrivates(ied);

        for (var i = 0; i < previousValues.Count; i++)
        {
            var sub = PrivateTools.Parse(privates[i] as SclPrivate, 2);

            var memoryString = ((string)previousValues[sub[0]]);

            PrivateTools.ChangeContent(privates[i] as SclPrivate, 1, memoryString);
        }
    }

    /// <summary>
    /// Maps the first part of each memory private to its second part, kept as the raw string.
    /// Returns an empty table when the IED is missing or has no memory privates. Hashtable.Add
    /// throws on a repeated key, so two privates sharing a first part make this fail.
    /// </summary>
    private static Hashtable StorePreviousValues(string iedName)
    {
        var returnValue = new Hashtable();

        var ied = IEDTools.GetIEDByName(iedName);
        if (ied == null)
        {
            return returnValue;
        }

        var privates = MemoryModeTools.GetMemoryPrivates(ied);

        var count = privates.Count;
        if (count == 0)
        {
            return returnValue;
        }

        foreach (SclPrivate oneMemoryPrivate in privates)
        {
            var sub = PrivateTools.Parse(oneMemoryPrivate, 2);

            var percentageValue = TextHelper.GetSafeIntFromString(sub[1]);

            returnValue.Add(sub[0], sub[1]);
        }

        return returnValue;
    }

    /// <summary>
    /// Filled by Execute for Undo; both stay null until Execute has run.
    /// </summary>
    private Hashtable m_PreviousUpdateFlags;
    private Hashtable m_PreviousMemoryValues;

    private MemoryMode m_Mode;
}

/// <summary>
/// Spreads 100 percent evenly over the IED's memory buffers and removes the automatic-allocation
/// private. UpdateRequested reports whether any percentage was actually rewritten.
/// </summary>
[Serializable]
internal class SetMemoryModeStaticDynamic : Command, IRequestUpdateIED
{
    private string m_IEDName = string.Empty;
    /// <summary>
    /// Set as soon as one buffer value differs and never reset inside this class, so it stays true
    /// for later Redo calls.
    /// </summary>
    private bool m_RealChange;

    /// <summary>
    /// Records whether DeleteMemoryFlag found and removed the private, so that Undo recreates it
    /// only in that case.
    /// </summary>
    private bool m_WasAutomaticBefore;

    public SetMemoryModeStaticDynamic()
    {
        m_IsUndoable = true;
        NameStringId = "Commands.SetMemoryModeStatiyDynamic";
    }

    public bool Initialize(SclIED ied)
    {
        if (ied == null)
        {
            return false;
        }

        m_IEDName = ied.name;

        return true;
    }

    public override bool Execute()
    {
        var ied = IEDTools.GetIEDByName(m_IEDName);

        var privates = MemoryModeTools.GetMemoryPrivates(ied);

        var count = privates.Count;

        // With no buffers there is nothing to split; the command fails before touching the
        // automatic-allocation private.
        if (count == 0)
        {
            return false;
        }

        // Integer division: 3 buffers get 33 each (99 in total), 6 buffers get 16 each, and more
        // than 100 buffers get 0.
        var percentPerBuffer = 100 / count;

        foreach (SclPrivate oneMemoryPrivate in privates)
        {
            var subs = PrivateTools.Parse(oneMemoryPrivate, 2);

            // Part 1 of each private holds the percentage. Buffers already at the target share are
            // left as they are, so a second run on equal shares reports no change.
            var percentageValue = TextHelper.GetSafeIntFromString(subs[1]);

            if (percentageValue != percentPerBuffer)
            {
                m_RealChange = true;

                PrivateTools.ChangeContent(oneMemoryPrivate, 1,
                    percentPerBuffer.ToString(CultureInfo.InvariantCulture));
            }
        }

        if (m_RealChange)
        {
            ProjectFileManager.Instance.SetIedNeedUpdateFlag(m_IEDName, true);
        }

        // The automatic-allocation private is removed even when no percentage changed.
        DeleteMemoryFlag();

        BasicTools.RaiseItemChangedEvent(ied);

        return true;
    }

    /// <summary>
    /// Puts the private back if it existed, then recomputes buffer sizes with a fresh
    /// MemoryUsageForBuffers command instead of restoring old percentages. The outer SetMemoryMode
    /// later overwrites them with its snapshot.
    /// </summary>
    public override bool Undo()
    {
        RestoreMemoryFlag();

        var ied = IEDTools.GetIEDByName(m_IEDName);
        var memoryCommand = new MemoryUsageForBuffers();
        if (!memoryCommand.Initialize(ied))
        {
            return false;
        }

        if (!memoryCommand.Execute())
        {
            return false;
        }

        BasicTools.RaiseItemChangedEvent(ied);

        return true;
    }

    public override bool Redo()
    {
        return Execute();
    }

    public bool UpdateRequested => m_RealChange;

    private void DeleteMemoryFlag()
    {
        var ied = IEDTools.GetIEDByName(m_IEDName);

        if (ied == null)
        {
            return;
        }

        var autoMemoryPrivate = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-EnableAutomaticMemoryAllocation");

        if (autoMemoryPrivate != null)
        {
            m_WasAutomaticBefore = true;
            autoMemoryPrivate.Parent.DeleteChild(autoMemoryPrivate);
        }
    }

    private void RestoreMemoryFlag()
    {
        var ied = IEDTools.GetIEDByName(m_IEDName);

        if (ied == null)
        {
            return;
        }

        if (m_WasAutomaticBefore)
        {
            // Passes -1 to CreatePrivate, as CreateMemoryFlag does. The new private only gets its
            // type set and has no content.
            var privateMemory = ied.CreatePrivate(-1);
            privateMemory.type = "Siemens-EnableAutomaticMemoryAllocation";
        }
    }
}

/// <summary>
/// Queues a MemoryUsageForBuffers child and makes sure the automatic-allocation private exists
/// before that child runs; UpdateRequested is always true.
/// </summary>
[Serializable]
internal class SetMemoryModeStaticOnly : CompositeCommand, IRequestUpdateIED
{
    private string m_IEDName;

    /// <summary>
    /// True when the private already existed before Execute; Undo then leaves it in place.
    /// </summary>
    private bool m_WasAutomatic;

    public SetMemoryModeStaticOnly()
    {
        m_IEDName = string.Empty;
        m_IsUndoable = true;
        NameStringId = "Commands.SetMemoryModeStatiyDynamic";
    }

    public bool Initialize(SclIED ied)
    {
        if (ied == null)
        {
            return false;
        }

        m_IEDName = ied.name;

        var memoryUsage = new MemoryUsageForBuffers();
        if (!memoryUsage.Initialize(ied))
        {
            return false;
        }

        EnqueueCommand(memoryUsage);

        return true;
    }

    public override bool Execute()
    {
        // The private is added before the queued child runs, and Undo removes it before undoing
        // the child, reversing this order.
        CreateMemoryFlag();
        var result = base.Execute();

        var ied = IEDTools.GetIEDByName(m_IEDName);
        BasicTools.RaiseItemChangedEvent(ied);

        return result;
    }

    public override bool Undo()
    {
        RestoreMemoryFlag();

        var result = base.Undo();

        var ied = IEDTools.GetIEDByName(m_IEDName);
        BasicTools.RaiseItemChangedEvent(ied);

        return result;
    }

    public override bool Redo()
    {
        return Execute();
    }

    public bool UpdateRequested => true;

    private void CreateMemoryFlag()
    {
        var ied = IEDTools.GetIEDByName(m_IEDName);

        if (ied == null)
        {
            return;
        }

        var autoMemoryPrivate = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-EnableAutomaticMemoryAllocation");

        if (autoMemoryPrivate == null)
        {
            m_WasAutomatic = false;
            var privateMemory = ied.CreatePrivate(-1);
            privateMemory.type = "Siemens-EnableAutomaticMemoryAllocation";
        }
        else
        {
            m_WasAutomatic = true;
        }
    }

    private void RestoreMemoryFlag()
    {
        if (m_WasAutomatic)
        {
            return;
        }

        var ied = IEDTools.GetIEDByName(m_IEDName);

        if (ied == null)
        {
            return;
        }

        // Only reached when Execute created the private, so the lookup is expected to find it.
        var autoMemoryPrivate = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-EnableAutomaticMemoryAllocation");

        autoMemoryPrivate.Parent.DeleteChild(autoMemoryPrivate);
    }
}

/// <summary>
/// Writes a value into the S-Profile parameter of a connected access point's Address, creating the
/// Address or the parameter when missing, and can undo this. Objects are kept as IdStructArray
/// paths and resolved again with SclObjectFinder in each step.
/// </summary>
[Serializable]
internal class SetSProfile : Command
{
    #region attributes

    public const string s_SProfile = "S-Profile";
    private TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_SetSProfile", "Alle Traces im Zusammenhang mit dem Befehl SetSProfile");

    private SclIdStructNet[] m_ConnectedApPath = null;
    private SclIdStructNet[] m_PPath = null;
    private string m_Value = string.Empty;
    private string m_OldValue = string.Empty;

    #endregion

    #region constructors

    public SetSProfile()
    {
        m_IsUndoable = true;
        NameStringId = "Commands.SetSProfile";
    }

    #endregion

    #region methods

    public bool Initialize(SclConnectedAP connAp, string val)
    {
        if (connAp == null || val == string.Empty)
        {
            return false;
        }

        // Rejects access points whose referenced AccessPoint has no clock attribute or has it set
        // to false in any letter case, because both sides are compared in upper case, so "false"
        // and "FALSE" both match.
        if ((connAp.RefAccessPoint == null) || (connAp.RefAccessPoint.clock == null) || (connAp.RefAccessPoint.clock.ToUpper() == bool.FalseString.ToUpper()))
        {
            return false;
        }

        m_ConnectedApPath = connAp.IdStructArray;
        m_Value = val;
        return true;
    }

    public override bool Execute()
    {
        var connAp = SclObjectFinder.ResolveIdStructArray(m_ConnectedApPath) as SclConnectedAP;
        if (connAp == null)
        {
            return false;
        }

        SclP p = null;

        // CreateAddress runs only when Address is null, because of short-circuit evaluation; a
        // failed creation ends the command.
        if ((connAp.Address == null) && (connAp.CreateAddress(-1) == null))
        {
            return false;
        }

        // Only the first parameter of type S-Profile is used, and its current content is kept for
        // Undo.
        foreach (SclP oneP in connAp.Address.Ps)
        {
            if (oneP.type != s_SProfile)
            {
                continue;
            }

            p = oneP;
            m_OldValue = oneP.Content;
            break;
        }

        if (p == null)
        {
            p = connAp.Address.CreateP(-1);
            if (p == null)
            {
                return false;
            }

            p.type = s_SProfile;
        }

        p.Content = m_Value;

        // The parameter's path is saved so that Undo can resolve it again.
        m_PPath = p.IdStructArray;

        m_IsExecuted = true;
        return true;
    }

    public override bool Undo()
    {
        var p = SclObjectFinder.ResolveIdStructArray(m_PPath) as SclP;
        if (p == null)
        {
            return false;
        }

        // An empty old value is read as "created here", so the parameter is deleted; a parameter
        // that already existed with empty content is deleted as well. A non-zero result from
        // DeleteChild counts as failure.
        if (m_OldValue == string.Empty)
        {
            if (p.Parent.DeleteChild(p) != 0)
            {
                return false;
            }
        }
        else
        {
            p.Content = m_OldValue;
        }

        m_IsExecuted = false;
        return true;
    }

    #endregion
}
