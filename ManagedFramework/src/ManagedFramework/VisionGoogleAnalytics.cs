using System;
using System.Runtime.InteropServices;
using CSharpFramework.Serialization;
using CSharpFramework.Resources;
#pragma warning disable 1591        // disable warnings on missing comments

namespace ManagedFramework
{
  /// <summary>
  /// GoogleAnalytics is a helper class used to log applicational Vision statistics to Google. You can use this tool to monitor your global project progress.
  /// </summary>
  public partial class VisionGoogleAnalytics
  {
    /// <summary>
    /// Stops the Google logging process
    /// </summary>
    public static void DeInitialize()
    {
      VManagedHooks_GoogleAnalytics_DeInitialize();
    }

    /// <summary>
    /// Send application overall screen views to the Google Analytics service
    /// </summary>
    /// <param name="ViewName">
    ///    Full view name defined by asset type + operator. If a view with that particular name is not yet monitored, a new one is created.
    ///</param>
    public static unsafe void RecordView(string ViewName)
    {
      // The HGlobal block from StringToHGlobalAnsi is never freed here, so each call leaves one
      // block allocated. Characters outside the ANSI code page are lost in the conversion.
      VManagedHooks_GoogleAnalytics_RecordView((sbyte*)(void*)Marshal.StringToHGlobalAnsi(ViewName));
    }

    /// <summary>
    /// Send detailed information about a specific application events to the Google Analytics service. If an event with that particular name is not yet monitored, a new one is created.
    /// </summary>
    /// <param name="Category">
    ///     Required. The event category is the name you supply for the group of objects you want to track. For our purposes, we decided to use a panel as an object, and to track its closing and opening as events. For example, if we are tracking panels in a File menu, we will always group them all together and use File Menu for the event category. However, if we are tracking panels in a status bar, we will use a different event category.
    /// </param>
    /// <param name="Action">
    ///    Required. The event action is the action your user is taking with that object. For our panels, we are going to track just closing and opening.
    /// </param>
    /// <param name="Label">
    ///     Optional. The event label is the name of the object you are tracking. For us, one file would be new.fil and one file would be test.fil, because these are the names of the objects we want to track.
    /// </param>
    /// <param name="Value">
    ///     Optional. We use the event value to set the time spent in the panel and measure the goal value of each event.
    /// </param>
    public static unsafe void RecordEvent(string Category, string Action, string Label, int Value)
    {
      // All three strings are converted to ANSI blocks that this method does not free. A null
      // Label gives a zero pointer.
      VManagedHooks_GoogleAnalytics_RecordEvent((sbyte*)(void*)Marshal.StringToHGlobalAnsi(Category), (sbyte*)(void*)Marshal.StringToHGlobalAnsi(Action), (sbyte*)(void*)Marshal.StringToHGlobalAnsi(Label), Value);
    }

    /// <summary>
    /// The first data collection request made by the browser includes user-agent and IP address.
    /// </summary>
    public static void SendInitialization()
    {
      // A native hook that takes no arguments.
      VManagedHooks_GoogleAnalytics_SendInitialization();
    }
  }
}
