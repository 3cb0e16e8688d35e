// Stand-in for the outside Siemens.PTD library: the interfaces, enums, event arguments and delegates of the
// TreeListView and GroupingList controls.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Siemens.PTD.Controls
{
  // Supplies what one tree node shows: cell texts per column name, its icons and its effect.
  public interface ITreeListViewVisualizer
  {
    ImageList ImageList { get; }
    int Icon { get; }
    int IconSelected { get; }
    object Tag { get; }
    Form Form { get; set; }
    string GetCellValue(string colname);
    void UpdateEffect(TreeListViewNodeEffects effect);
  }

  public interface IGroupingListVisualizer
  {
    object Tag { get; }
    Form Form { get; set; }
    string GetCellValue(string colname);
  }

  // Implemented by the form of a TreeListView (GroupingList) that shows a context menu: its bar items; those of
  // them in the second list begin a group, with a separator before them.
  public interface ISupportTLVContextMenu
  {
    ArrayList TLV_ContextMenu(TreeListView tlv);
    ArrayList TLV_ContextMenuGroups(TreeListView tlv);
  }

  public interface ISupportGLContextMenu
  {
    ArrayList GL_ContextMenu(GroupingList gl);
    ArrayList GL_ContextMenuGroups(GroupingList gl);
  }

  // Normal and Ok mark nothing: the views reset a node with either of them or None alike, and publishing from a
  // catalogue reads a node without a mark as one that fits the selected connection.
  public enum TreeListViewNodeEffects
  {
    None, Normal = None, Ok = None, Selected = 3, Transparent, Inactive, Disabled, Warning, DependencyFailure, MissingPrecondition
  }

  [Flags]
  public enum GroupingListEffect
  {
    None = 0, ErrorItem = 1, UnknownItem = 2, NonExisitingTargetItem = 4, CopyBackground = 8, CutBackground = 16,
    VirtualDAinSel = 32, NoTargetAttribute = 64, NoEditEffect = 128, ColumnInvisible = 256
  }

  // The effects of a whole row as the Rangierung view asks for them.
  public static class GroupingListNodeEffects
  {
    public const GroupingListEffect TargetRequired = GroupingListEffect.NonExisitingTargetItem;
  }

  public enum FilterConditions { None, Empty, Not_Empty }

  public enum DragDropAction { None, MoveDraggedToCtrl, CopyDraggedToCtrl, CopyCtrlDraggedToCtrl }

  public class DragDropEventArgs : EventArgs
  {
    internal DragDropEventArgs() { }
    public object[] Objects2Move { get; internal set; }
    public object SourceContainer { get; internal set; }
    public object TargetContainer { get; internal set; }
    public object TargetParent { get; internal set; }
    public object[] TargetParents { get; internal set; }
    public string DragStartColumn { get; internal set; }
    public string DragEndColumn { get; internal set; }
    public DragDropAction DragDropAction { get; internal set; }
  }

  public delegate string EventHandlerCreateColumnHeader(string colname);
  public delegate ITreeListViewVisualizer EventHandlerCreateVisualizer(TreeListViewNode node);
  public delegate IGroupingListVisualizer EventHandlerCreateGroupingVisualizer(GroupingListNode node);
  public delegate void EventHandlerExpandCollapseNode(TreeListViewNode node);
  public delegate void EventHandlerDoubleClick(TreeListViewNode node);
  public delegate void EventHandlerSelectedNodes(TreeListView tlv, TreeListViewNode[] nodes);
  public delegate void EventHandlerSelectedGroupListNodes(GroupingList gl, GroupingListNode[] nodes);
  public delegate bool EventHandlerQueryDrag(object sender, object[] objects2move);
  public delegate DragDropEffects EventHandlerDragOver(DragDropEventArgs args);
  public delegate bool EventHandlerDragDrop(DragDropEventArgs args);
}
