/*
 * Generic event arguments: one carries the value after a change, the other carries old and new
 * values before a change, and through CancelEventArgs lets a handler cancel it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Siemens.Energy.UI.Forms
{
  // EventArgs for changed events.
  public class ChangedEventArgs<T> : EventArgs
  {
    public ChangedEventArgs(T value)
    {
      Value = value;
    }
    /// <summary>
    /// Set only by the constructor, so handlers cannot replace it.
    /// </summary>
    public virtual T Value { get; private set; }
  }

  // EventArgs for changing events.
  public class ChangingEventArgs<T> : CancelEventArgs
  {
    public ChangingEventArgs(T oldValue, T newValue)
    {
      OldValue = oldValue;
      NewValue = newValue;
    }
    public virtual T OldValue { get; private set; }
    public virtual T NewValue { get; private set; }
  }
}
