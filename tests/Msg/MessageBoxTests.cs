/*
 * Tests the message module three ways: text lookup with placeholders, the report path that puts a
 * message on the shared reporter page instead of a dialog, and the dialog path. For dialogs, a
 * System.Windows.Forms.Timer polls Application.OpenForms every 50 ms. Its Tick runs on the UI
 * thread's message loop, which the modal dialog keeps pumping, so the handler can tick boxes and
 * click buttons while MessageBox.Show blocks. All walks the control tree, so these controls are
 * found however deeply they are nested.
 */
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Xunit;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Tests.Msg
{
  public class MessageBoxTests
  {
    [Fact]
    public void TextOfAnIdHasItsPlaceholdersFilled()
    {
      // The arguments fill the placeholders in order: the IED name first, then the file path.
      Assert.Equal("The CID file of the IED 'E1' could not be saved as 'C:\\x.cid'.",
        MessageTable.GetText("MainFrame.ErrorSaveCID", "E1", "C:\\x.cid"));
    }

    [Fact]
    public void MessageShownWithReportArrivesOnTheReporterPage()
    {
      // Dialog off and Report on send the message to the reporter page. The finally block restores
      // both flags even if Show throws.
      MessageBox.Dialog = false;
      MessageBox.Report = true;
      try
      {
        MessageBox.Show("MainFrame.ErrorCreateCID", MessageBoxButtons.OK, MessageBoxIcon.Error, "E7");
      }
      finally
      {
        MessageBox.Report = false;
        MessageBox.Dialog = true;
      }
      // The page's first control is taken as its tree. The last top-level node is the section just
      // added: its text is the message title, and its first line holds the filled text, coloured
      // red for the error icon.
      TreeView tree = (TreeView)SharedReporterPage.Instance.Controls[0];
      TreeNode section = tree.Nodes[tree.Nodes.Count - 1];
      Assert.Equal(MessageTable.GetTitle("MainFrame.ErrorCreateCID"), section.Text);
      Assert.Equal(MessageTable.GetText("MainFrame.ErrorCreateCID", "E7"), section.Nodes[0].Text);
      Assert.Equal(System.Drawing.Color.Red, section.Nodes[0].ForeColor);
    }

    [Fact]
    public void DoNotShowAgainSuppressesTheSecondShowingOfTheMulticastRepairQuestion()
    {
      // The question the program asks on closing (MainFrame), under the multicast check's key.
      MulticastCheck check = new MulticastCheck();
      // The same key is used for both calls, and the don't-show-again state is stored under it.
      string key = check.RepairQuestionRessourceKey;
      int shown = 0;
      // Each tick looks at every visible MessageBoxForm: it counts the form, ticks every check box
      // on it and then clicks the button whose DialogResult is No.
      Timer timer = new Timer();
      timer.Interval = 50;
      timer.Tick += delegate
      {
        foreach (Form form in Application.OpenForms)
        {
          if (!(form is MessageBoxForm) || !form.Visible)
            continue;
          shown++;
          foreach (Control c in All(form))
          {
            if (c is CheckBox)
              ((CheckBox)c).Checked = true;
          }
          foreach (Control c in All(form))
          {
            if (c is Button && ((Button)c).DialogResult == DialogResult.No)
            {
              ((Button)c).PerformClick();
              // Returning after the click means one tick answers one form; the timer keeps running
              // for the second Show.
              return;
            }
          }
        }
      };
      timer.Start();
      try
      {
        // The first call shows the dialog and gets No from the timer. The second returns No
        // without a dialog, because the ticked box made the key silent, so shown stays 1.
        Assert.Equal(DialogResult.No, MessageBox.Show(key, check.RepairQuestionMessageBoxButtons, check.RepairQuestionMessageBoxIcon));
        Assert.Equal(DialogResult.No, MessageBox.Show(key, check.RepairQuestionMessageBoxButtons, check.RepairQuestionMessageBoxIcon));
      }
      finally
      {
        timer.Stop();
      }
      Assert.Equal(1, shown);
      // MessageMemory.Instance keeps the key marked silent after the test.
      Assert.True(MessageMemory.Instance.IsSilent(key));
    }

    [Fact]
    public void EscapeOnAYesNoCancelQuestionAnswersCancel()
    {
      // The question of the network view's automatic addressing, which returns on Cancel only.
      Timer timer = new Timer();
      timer.Interval = 50;
      timer.Tick += delegate
      {
        foreach (Form form in Application.OpenForms)
        {
          if (form is MessageBoxForm && form.Visible)
          {
            // Escape presses the form's CancelButton.
            timer.Stop();
            // The timer stops itself before clicking, so it can't answer any later dialog. The
            // form's CancelButton must be set here, or the click throws NullReferenceException.
            form.CancelButton.PerformClick();
            return;
          }
        }
      };
      timer.Start();
      try
      {
        // With three buttons, Cancel is the result expected from the form's CancelButton.
        Assert.Equal(DialogResult.Cancel, MessageBox.Show("Netzwerk.AutoAddressingOverwrite", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information));
      }
      finally
      {
        timer.Stop();
      }
    }

    /// <summary>
    /// Yields depth first in pre-order: each child control, then all of its descendants, before the
    /// next child.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
    {
      foreach (Control c in parent.Controls)
      {
        yield return c;
        foreach (Control d in All(c))
          yield return d;
      }
    }
  }
}
