/*
 * Tests two docking panels on a DockingContainer. ShaderProperties shows the selected resource's
 * blend state on a separate tab and reports edits through its main grid. ShaderLogPanel turns log
 * messages into text lines.
 */
using System.Reflection;
using System.Windows.Forms;
using CSharpFramework.Docking;
using ManagedBase.LogManaged;
using NUnit.Framework;
using ShaderEditorBase.Controls;
using ShaderEditorBase.Shader;

namespace ShaderEditorBase.Tests
{
  [TestFixture]
  public class ShaderPanelTests
  {
    [Test]
    public void BlendingEditsOfTheSelectedResourceAreReportedByThePropertyGrid()
    {
      using (DockingContainer area = new DockingContainer())
      using (ShaderProperties panel = new ShaderProperties(area))
      {
        panel.ShowDockable();
        ShaderResource resource = new ShaderResource("Glass");
        panel.SelectedObject = resource;
        // The blending grid is the first control of its tab, and it is given the resource's
        // BlendState rather than the resource itself.
        PropertyGrid blending = (PropertyGrid)panel.TabPage_Blending.Controls[0];
        Assert.That(blending.SelectedObject, Is.SameAs(resource.BlendState));

        // The editor marks the shader dirty on the grid's PropertyValueChanged.
        int reported = 0;
        panel.PropertyGrid.PropertyValueChanged += (s, e) => reported++;
        // OnPropertyValueChanged is protected, so reflection calls it to fake an edit on the
        // blending grid. The count shows the panel's main PropertyGrid raises its event once.
        typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
          .Invoke(blending, new object[] { new PropertyValueChangedEventArgs(null, false) });
        Assert.That(reported, Is.EqualTo(1));

        // A node's properties have no blending.
        panel.SelectedObject = new object();
        // A plain object as the selection clears the blending grid.
        Assert.That(blending.SelectedObject, Is.Null);
      }
    }

    [Test]
    public void TheLogPanelShowsEachMessageOnALine()
    {
      using (DockingContainer area = new DockingContainer())
      using (ShaderLogPanel panel = new ShaderLogPanel(area))
      {
        LogInterface log = panel.Log;
        log.HandleLogMessage(LogMsgType.BeginBlock, "Compile", 0, null);
        log.HandleLogMessage(LogMsgType.Error, "x is undefined", 1, null);
        log.HandleLogMessage(LogMsgType.EndBlock, "", 0, null);

        // The begin block's text is not shown. The error is indented two spaces with an "Error: "
        // prefix, and the end block adds an empty line.
        Assert.That(panel.Log.Lines, Is.EqualTo(new[] { "  Error: x is undefined", "" }));
      }
    }
  }
}
