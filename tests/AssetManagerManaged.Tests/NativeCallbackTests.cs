/*
 * Raises native callbacks the way the asset library would and checks what the managed side does in
 * response. Each helper fills a native callback data struct and passes it to
 * hkvCallback.TriggerCallbacks on an event of the native asset manager or UI service instance. The
 * assertions that follow rely on every handler having run before the trigger returns. Strings are
 * placed in native memory with StringToHGlobalAnsi and freed right after the trigger, so a handler
 * must copy any text it keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AssetManagementManaged;
using CSharpFramework;
using CSharpFramework.AssetManagement;
using ManagedBase.LogManaged;
using NUnit.Framework;

namespace AssetManagerManaged.Tests
{
  /// <summary>The asset library's callbacks to the editor, through the asset manager's handler (Module1's Handle functions).</summary>
  [TestFixture]
  public unsafe class NativeCallbackTests : GlobalLogWriterInterface
  {
    AssetManagementManaged.AssetManager _assetManager;
    /// <summary>
    /// Type and text of each message written to the global log, in arrival order.
    /// </summary>
    readonly List<KeyValuePair<LogMsgType, string>> _log = new List<KeyValuePair<LogMsgType, string>>();

    public void WriteToLog(LogMsgType MsgType, string sText, int iIndentation, string sTag)
    {
      _log.Add(new KeyValuePair<LogMsgType, string>(MsgType, sText));
    }

    [SetUp]
    public void SetUp()
    {
      GlobalLog.RegisterLogWriter(this);
      _assetManager = new AssetManagementManaged.AssetManager();
    }

    [TearDown]
    public void TearDown()
    {
      _assetManager.Dispose();
      GlobalLog.DeregisterLogWriter(this);
    }

    static void SendEngineMessage(int type, string text)
    {
      // The struct lives on the stack and its address is passed as an hkvCallbackData pointer, so
      // it is valid only for the duration of the trigger call.
      hkvEngineMessageData data = new hkvEngineMessageData();
      data.m_iType = type;
      data.m_sMessage.m_pString = (sbyte*)Marshal.StringToHGlobalAnsi(text);
      hkvCallback.TriggerCallbacks(&Module1.allatorAssetManager_GetInstance()->m_OnEngineMessage, (hkvCallbackData*)&data);
      Marshal.FreeHGlobal((IntPtr)data.m_sMessage.m_pString);
    }

    [Test]
    public void EngineMessagesGoToTheLogByType()
    {
      // The braces check that the text is logged literally. Types 0 to 2 are expected to map to
      // Error, Warning and Warning, and type 3 is expected not to be logged at all.
      SendEngineMessage(0, "broken {0}");
      SendEngineMessage(1, "warning one");
      SendEngineMessage(2, "warning two");
      SendEngineMessage(3, "dropped");
      Assert.That(_log, Is.EqualTo(new[] {
        new KeyValuePair<LogMsgType, string>(LogMsgType.Error, "broken {0}"),
        new KeyValuePair<LogMsgType, string>(LogMsgType.Warning, "warning one"),
        new KeyValuePair<LogMsgType, string>(LogMsgType.Warning, "warning two") }));
    }

    [Test]
    public void ADisposedManagerHearsNoMoreCallbacks()
    {
      // Disposing must detach the handler. A new manager is created afterwards so that TearDown
      // has a live one to dispose.
      _assetManager.Dispose();
      SendEngineMessage(0, "after dispose");
      Assert.That(_log, Is.Empty);
      _assetManager = new AssetManagementManaged.AssetManager();
    }

    bool QueryHelp(hkvUiService.HelpSystemQuery query, string key, string context)
    {
      hkvUiService.QueryHelpSystemData data = new hkvUiService.QueryHelpSystemData();
      // The key goes into m_szContext and the context name into m_szTopic; the handler answers
      // through m_bResult, which is read after the trigger.
      data.m_query.m_value = (int)query;
      data.m_szContext = (sbyte*)Marshal.StringToHGlobalAnsi(key);
      data.m_szTopic = (sbyte*)Marshal.StringToHGlobalAnsi(context);
      hkvCallback.TriggerCallbacks(&hkvUiService.GetInstance()->m_OnQueryHelpSystem, (hkvCallbackData*)&data);
      Marshal.FreeHGlobal((IntPtr)data.m_szContext);
      Marshal.FreeHGlobal((IntPtr)data.m_szTopic);
      return data.m_bResult;
    }

    [Test]
    public void HelpQueriesAreAnsweredByTheHelpSystem()
    {
      string csv = Path.GetTempFileName();
      // One CSV line maps the key "Asset Browser" to its page within the "assets" context;
      // "Unknown" has no line, so its query returns false.
      File.WriteAllText(csv, "Asset Browser,AssetBrowser.htm\n");
      EditorManager.HelpSystem.AddHelpContext("assets", csv);
      try
      {
        Assert.That(QueryHelp(hkvUiService.HelpSystemQuery.HasHelpPage, "Asset Browser", "assets"), Is.True);
        Assert.That(QueryHelp(hkvUiService.HelpSystemQuery.HasHelpPage, "Unknown", "assets"), Is.False);
        Assert.That(QueryHelp(hkvUiService.HelpSystemQuery.ShowHelpPage, "Asset Browser", "assets"), Is.True);
        Assert.That(EditorManager.HelpSystem.CurrentPage, Is.EqualTo("AssetBrowser.htm"));
      }
      finally
      {
        // The context is removed in finally so that a failing assertion does not leave it
        // registered for later tests.
        EditorManager.HelpSystem.RemoveHelpContext("assets");
        File.Delete(csv);
      }
    }

    [Test]
    public void TransformStatusArrivesFieldByField()
    {
      IAssetManager.TransformStatusChangedEvent status = null;
      _assetManager.TransformStatusChanged += (s, e) => status = e;
      allatorAssetManager* pAssetManager = Module1.allatorAssetManager_GetInstance();
      // The native status is restored before the assertion, so a failure does not leave fake
      // values in the shared instance.
      hkvTransformStatus saved = pAssetManager->m_TransformStatus;
      // Each field gets a different value from 1 to 7, so a field copied into the wrong property
      // shows up in the comparison.
      pAssetManager->m_TransformStatus = new hkvTransformStatus() { m_bTransforming = true, m_iTotal = 1, m_iQueued = 2, m_iInProgress = 3, m_iSucceeded = 4, m_iFailed = 5, m_iSkipped = 6, m_iUpToDate = 7 };
      hkvCallbackData data = new hkvCallbackData();
      // Plain callback data is enough because the handler reads the status from the manager's
      // m_TransformStatus, not from the data.
      hkvCallback.TriggerCallbacks(&pAssetManager->m_OnTransformStatusChanged, &data);
      pAssetManager->m_TransformStatus = saved;
      Assert.That(new object[] { status.Transforming, status.Total, status.Queued, status.InProgress, status.Succeeded, status.Failed, status.Skipped, status.UpToDate },
        Is.EqualTo(new object[] { true, 1, 2, 3, 4, 5, 6, 7 }));
    }

    static void EnableWindows(bool enable)
    {
      hkvEnableWindowData data = new hkvEnableWindowData() { m_bEnable = enable };
      hkvCallback.TriggerCallbacks(&hkvUiService.GetInstance()->m_OnEnableWindow, (hkvCallbackData*)&data);
    }

    [Test]
    public void EnableWindowTogglesTheTopLevelFormsWithoutUser32()
    {
      using (Form form = new Form())
      {
        form.Show();
        // The test expects the top-level forms to be toggled through Form.Enabled, with no call
        // into user32.
        Assert.DoesNotThrow(() => EnableWindows(false));
        Assert.That(form.Enabled, Is.False);
        EnableWindows(true);
        Assert.That(form.Enabled, Is.True);
      }
    }

    [Test]
    public void EachHandlerReachesTheManagerItsRootHolds()
    {
      using (AssetManagementManaged.AssetManager second = new AssetManagementManaged.AssetManager())
      {
        List<object> senders = new List<object>();
        _assetManager.TransformStatusChanged += (s, e) => senders.Add(s);
        second.TransformStatusChanged += (s, e) => senders.Add(s);
        hkvCallbackData data = new hkvCallbackData();
        // A single native trigger must reach both managers, each reporting itself as the sender,
        // in the order they were created.
        hkvCallback.TriggerCallbacks(&Module1.allatorAssetManager_GetInstance()->m_OnTransformStatusChanged, &data);
        Assert.That(senders, Is.EqualTo(new object[] { _assetManager, second }));
      }
    }
  }
}
