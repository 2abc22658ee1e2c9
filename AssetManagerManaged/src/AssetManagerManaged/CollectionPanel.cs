/*
 * Hosts a native collection panel inside a dockable form. Once the form's window handle exists,
 * that handle is passed to Init. Each resize forwards the client size to the native window
 * container, and destroying the handle or disposing the form calls DeInit. The native object is
 * reached only through the unmanaged pointer field, which Panel_Resize checks for null before use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Docking;
using CSharpFramework.Dialogs;
using CSharpFramework.Controls;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using ManagedFramework;

namespace AssetManagerManaged
{
  /// <summary>
  /// Summary description for CollectionPanel.
  /// </summary>
  public partial class CollectionPanel : NativeDockableForm
  {
    public CollectionPanel(DockingContainer container)
      : base(container)
    {
      //
      // Required for Windows Form Designer support
      InitializeComponent();


      // These run after InitializeComponent, so its Name of "CollectionPanel" is replaced by
      // "Collection Panel", and TabText gives the docking tab its label.
      this.Name = "Collection Panel";
      this.TabText = "Collection Panel";
      this.Text = "Collection Panel";

      // hook up event handlers
      this.Resize += new EventHandler(Panel_Resize);
      // Init needs the form's window handle, so it can only run once a handle exists; if the
      // handle is recreated, DeInit runs and then Init runs again with the new handle.
      this.HandleCreated += new EventHandler(Panel_HandleCreated);
      this.HandleDestroyed += new EventHandler(Panel_HandleDestroyed);
    }


    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          if (components != null)
          {
            components.Dispose();
          }

          // unhook event handlers
          this.Resize -= new EventHandler(Panel_Resize);
          this.HandleCreated -= new EventHandler(Panel_HandleCreated);
          this.HandleDestroyed -= new EventHandler(Panel_HandleDestroyed);
          // The handlers are removed before base.Dispose destroys the window, so HandleDestroyed
          // no longer triggers DeInit and it is called here instead.
          DeInit();
        }
        finally
        {
          // this should always execute.
          base.Dispose(disposing);
        }
      }
      else
      {
        // call to super class and return after.
        base.Dispose(disposing);
      }
    }

    unsafe private void Panel_Resize(object sender, System.EventArgs e)
    {
      // The pointer stays null until it is set elsewhere in the class, so resizes before that are
      // ignored.
      if (m_pCollectionPanel != null)
      {
        Module1.SetWindowSize((hkvQtWindowContainer*)m_pCollectionPanel, this.ClientSize.Width, this.ClientSize.Height);
      }
    }

    private void Panel_HandleCreated(object sender, System.EventArgs e)
    {
      IntPtr hWndHost = this.Handle;
      this.Init(hWndHost);
    }

    private void Panel_HandleDestroyed(object sender, System.EventArgs e)
    {
      DeInit();
    }

    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager("CollectionPanel", System.Reflection.Assembly.GetExecutingAssembly());
      this.SuspendLayout();
      // 
      // CollectionPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(672, 520);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "CollectionPanel";
      this.Text = "Collection Panel";
      this.ResumeLayout(false);
    }

    unsafe private hkvCollectionPanel* m_pCollectionPanel = null;
    unsafe private CollectionPanelCallbackHandler* m_pCallbackHandler;
    private System.ComponentModel.Container components;
  }
}
