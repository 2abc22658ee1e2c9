/*
 * Runs the Android adb or Tizen sdb command-line tool as a child process and reports device
 * changes. Every ExecuteCommand overload ends in the one with an out Process. That overload picks
 * the tool path from the static platform mode, adds a device serial when one is given, waits for
 * the process to exit and treats exit code 0 as success. Output, when asked for, is streamed to a
 * handler or gathered into a list. Device discovery parses the output of the devices command, and
 * a background worker polls it once a second to raise connect and disconnect events; status and
 * errors go out through the static OnInterfaceMessageCreated event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace DebugBridgeInterface
{
	public enum InterfaceMessageSeverity
	{
		Message,
		Warning,
		Error
	}

	public class InterfaceMessage
	{
		private InterfaceMessageSeverity				_eSeverity			= InterfaceMessageSeverity.Message;
		public InterfaceMessageSeverity Severity
		{
			get
			{
				return _eSeverity;
			}
			set
			{
				_eSeverity					= value;
			}
		}

		private String									_sMessage			= string.Empty;
		public String Message
		{
			get
			{
				return _sMessage;
			}
			set
			{
				_sMessage					= value;
			}
		}

		public InterfaceMessage( InterfaceMessageSeverity Severity, String Message )
		{
			this.Severity					= Severity;
			this.Message					= Message;
		}
	}

	public delegate void InterfaceMessageCreated( InterfaceMessage Message );
	public delegate void DeviceConnectionEvent( Device Device );

	public class DebugBridgeExecuteCommandException : Exception
	{
		private string									_sExecutedCommand;
		public String ExecutedCommand
		{
			get
			{
				return _sExecutedCommand;
			}
			set
			{
				_sExecutedCommand			= value;
			}
		}
		public DebugBridgeExecuteCommandException( string msg, string sCommand )
			: base( msg )
		{
			ExecutedCommand					= sCommand;
		}
	}

	public class DebugBridge
	{
		/// <summary>
		/// Single polling worker shared by BeginDynamicUpdates and EndDynamicUpdates; a new
		/// instance replaces it whenever polling is started again.
		/// </summary>
		static BackgroundWorker				_DynamicBackgroundWorker;

		public enum PlatformMode : int
		{
			PM_ANDROID,
			PM_TIZEN,

			/// <summary>
			/// Not a usable mode; ExecuteCommand sends this, and any value other than the two modes
			/// above, to its default branch, which asserts and returns false.
			/// </summary>
			PM_COUNT
		};
		/// <summary>
		/// Static, so the mode applies to commands from every Device; it also chooses the platform
		/// name given to discovered devices.
		/// </summary>
		private static PlatformMode			m_ePlatformMode						= PlatformMode.PM_ANDROID;
		public static PlatformMode DebugBridgePlatformMode
		{
			get
			{
				return m_ePlatformMode;
			}
			set
			{
				m_ePlatformMode				= value;
			}
		}

		/// <summary>
		/// Kills the bridge server first and then starts a new one; the results of both commands
		/// are ignored.
		/// </summary>
		public void RestartDebugBridgeServer()
		{
			ExecuteCommand( "kill-server" );
			ExecuteCommand( "start-server" );
		}

		/// <summary>
		/// Collects output lines for the ref-list overloads. The lock is needed because stdout and
		/// stderr lines are raised on separate threads and may arrive at the same time; empty lines
		/// and the null that ends each stream are dropped.
		/// </summary>
		class DebugBridgeOutputGatherer
		{
			List<string>						_Output										= new List<string>();
			public List<string> Output
			{
				get { return _Output; }
			}

			public void DataReceivedHandler( object sender, DataReceivedEventArgs e )
			{
				if ( !string.IsNullOrEmpty( e.Data ) )
					lock ( _Output )
						_Output.Add( e.Data );
			}
		}

		public static bool ExecuteCommand( string Command, ref List<string> Output )
		{
			return ExecuteCommand( Command, "", ref Output );
		}

		public static bool ExecuteCommand( string Command, string WorkDirectory, ref List<string> Output )
		{
			return ExecuteCommand( Command, (Device)null, WorkDirectory, ref Output );
		}

		public static bool ExecuteCommand( string Command, Device Device, ref List<string> Output )
		{
			return ExecuteCommand( Command, Device, "", ref Output );
		}

		/// <summary>
		/// Lines are appended to the caller's list rather than replacing its contents, and only
		/// after the process has exited, so the list is filled even when the command ends with a
		/// nonzero exit code.
		/// </summary>
		public static bool ExecuteCommand( string Command, Device Device, string WorkDirectory, ref List<string> Output )
		{
			DebugBridgeOutputGatherer				oOutputGatherer									= new DebugBridgeOutputGatherer();
			bool bSuccess = ExecuteCommand( Command, Device, WorkDirectory, oOutputGatherer.DataReceivedHandler );
			Output.AddRange( oOutputGatherer.Output );
			return bSuccess;
		}

		/// <summary>
		/// Passes nulls, so the command runs with no device, no working directory and no handler;
		/// output is neither redirected nor captured.
		/// </summary>
		public static bool ExecuteCommand( string Command )
		{
			return ExecuteCommand( Command, null, null );
		}

		public static bool ExecuteCommand( string Command, Device Device )
		{
			return ExecuteCommand( Command, Device, "", null );
		}

		public static bool ExecuteCommand( string Command, Device Device, string WorkDirectory )
		{
			return ExecuteCommand( Command, Device, WorkDirectory, null );
		}

		public static bool ExecuteCommand( string Command, Device Device, string WorkDirectory, DataReceivedEventHandler OutputHandler )
		{
			Process hProcess										= null;
			return ExecuteCommand( Command, Device, WorkDirectory, OutputHandler, out hProcess );
		}

		public static bool ExecuteCommand( string Command, Device Device, string WorkDirectory, DataReceivedEventHandler OutputHandler, out Process ProcessHandle )
		{
			bool				bOutputNeeded				= OutputHandler != null;
			bool				bDeviceSpecificCommand		= Device != null;
			bool				bWorkDirectoryNeeded		= !string.IsNullOrEmpty( WorkDirectory );

			// Example: with serial ABC and Command "shell ps" the arguments become " -s ABC shell
			// ps"; without a device they become " shell ps".
			string sCommand									= bDeviceSpecificCommand ? " -s " + Device.SerialNumber + " " + Command : " " + Command;

			string sRootPath								= null;
			string sExecutableName							= null;
			string sToolsDirectory							= null;
			switch( m_ePlatformMode )
			{
			// ADTROOT wins only if its SDK subfolder exists; otherwise ANDROID_SDK_ROOT is used,
			// and the tool is then expected at that root's platform-tools folder as adb.exe.
			case PlatformMode.PM_ANDROID:

				// Prefer ADTROOT over ANDROID_SDK_ROOT
				if ( Environment.GetEnvironmentVariable( "ADTROOT" ) != null )
				{
					sRootPath								= Path.Combine( Environment.GetEnvironmentVariable( "ADTROOT" ), "SDK" );
				}

				if ( string.IsNullOrEmpty( sRootPath ) || !Directory.Exists( sRootPath ) )
				{
					sRootPath								= Environment.GetEnvironmentVariable( "ANDROID_SDK_ROOT" );
				}

				sExecutableName								= "adb.exe";
				sToolsDirectory								= "platform-tools";
				break;

			case PlatformMode.PM_TIZEN:
				sRootPath									= Environment.GetEnvironmentVariable( "TIZEN_SDK" );
				sExecutableName								= "sdb.exe";
				sToolsDirectory								= "tools";
				break;

			default:
				Debug.Assert( false, "Not implemented" );
				ProcessHandle								= null;
				return false;
			}

			// If no root variable is set, or the tool is not at root, tools folder and executable
			// name, the bare executable name is used and finding it is left to process start, so a
			// failure there surfaces as the exception below.
			string sCompleteRootPath						= sExecutableName;
			if ( !string.IsNullOrEmpty( sRootPath ) )
			{
				sCompleteRootPath							= Path.Combine( sRootPath, sToolsDirectory, sExecutableName );

				if ( !File.Exists( sCompleteRootPath ) )
					sCompleteRootPath						= sExecutableName;
			}

			ProcessStartInfo oStart							= new ProcessStartInfo( sCompleteRootPath, sCommand );
			// Shell execution must be off for redirection to be allowed; the streams are
			// redirected only when a handler will read them.
			oStart.UseShellExecute							= false;
			oStart.CreateNoWindow							= true;
			oStart.RedirectStandardOutput					= bOutputNeeded;
			oStart.RedirectStandardError					= bOutputNeeded;
			if ( bWorkDirectoryNeeded )
				oStart.WorkingDirectory						= WorkDirectory;

			ProcessHandle									= null;
			using ( Process hProcess = new Process() )
			{
				hProcess.StartInfo							= oStart;
				if ( bOutputNeeded )
				{
					// The same handler receives both stdout and stderr lines.
					hProcess.OutputDataReceived				+= OutputHandler;
					hProcess.ErrorDataReceived				+= OutputHandler;
				}

				try
				{
					CreateInterfaceMessage( InterfaceMessageSeverity.Message, "DebugBridge command: " + sCommand );
					hProcess.Start();
				}
				catch ( Exception e )
				{
					CreateInterfaceMessage( InterfaceMessageSeverity.Error, "Exception during DebugBridge command: " + e.Message );

					// A start failure, such as a tool that cannot be found, is reported as an
					// error message and rethrown with the command string attached; the using block
					// still disposes the process.
					DebugBridgeExecuteCommandException ex	= new DebugBridgeExecuteCommandException( e.Message, sCommand );
					throw ex;
				}

				// Set only after a successful start. When a caller passes a field as this out
				// argument, the field sees the live process while the command is still running,
				// which is how a logcat process can be killed from another thread.
				ProcessHandle								= hProcess;

				if ( bOutputNeeded )
				{
					// Asynchronous reading has to begin after Start; it is what invokes the
					// handler, line by line, on background threads.
					hProcess.BeginOutputReadLine();
					hProcess.BeginErrorReadLine();
				}
				// Blocks with no timeout, so a long-running command such as logcat holds the
				// calling thread here until the process ends.
				hProcess.WaitForExit();

				return hProcess.ExitCode == 0;
			}
		}

		public static event InterfaceMessageCreated OnInterfaceMessageCreated;

		/// <summary>
		/// Raised synchronously on whichever thread issued the command; the message is dropped if
		/// nobody is subscribed.
		/// </summary>
		internal static void CreateInterfaceMessage( InterfaceMessageSeverity Severity, string Message )
		{
			if ( OnInterfaceMessageCreated != null )
				OnInterfaceMessageCreated( new InterfaceMessage( Severity, Message ) );
		}

		/// <summary>
		/// Example: the line "emulator-5554", a tab, then "device" gives the serial emulator-5554.
		/// The header line is skipped explicitly, lines without a tab followed by letters do not
		/// match, and a failed devices command yields an empty list.
		/// </summary>
		private static List<Device> GetConnectedDevices()
		{
			List<string> _oOutput			= new List<string>();
			List<Device> oDevices			= new List<Device>();

			// Any mode other than Android is named Tizen here.
			string sPlatformName			= m_ePlatformMode == PlatformMode.PM_ANDROID ? "Android" : "Tizen";

			if ( ExecuteCommand( "devices", ref _oOutput ) )
			{
				Regex _oDeviceFinderRegex	= new Regex( @"(?<SerialNumber>[A-Za-z0-9\-_]+)\t[A-Za-z]+" );

				foreach ( string sOutputLine in _oOutput )
				{
					if ( sOutputLine.StartsWith( "List of devices" ) )
						continue;

					Match _oMatch			= _oDeviceFinderRegex.Match( sOutputLine );
					if ( _oMatch != null && _oMatch.Length > 0 )
					{
						String sSerialNumber	= _oMatch.Groups["SerialNumber"].Value;
						oDevices.Add( new Device( sPlatformName, sSerialNumber ) );
					}
				}
			}

			return oDevices;
		}

		public static void BeginDynamicUpdates()
		{
			// A second call while polling is running does nothing.
			if ( _DynamicBackgroundWorker != null && _DynamicBackgroundWorker.IsBusy )
				return;

			_DynamicBackgroundWorker						= new BackgroundWorker();
			_DynamicBackgroundWorker.WorkerSupportsCancellation	= true;
			_DynamicBackgroundWorker.DoWork					+= ( object sender, DoWorkEventArgs e ) =>
			{
				// The first snapshot is the baseline, so devices already connected when polling
				// starts raise no connected event.
				List<Device> _oConnectedDevices				= DebugBridge.ConnectedDevices;
				while ( !_DynamicBackgroundWorker.CancellationPending )
				{
					List<Device> _oConnectionUpdatedDevices		= DebugBridge.ConnectedDevices;
					foreach ( Device each_device in _oConnectionUpdatedDevices )
					{
						// Contains uses Device.Equals, which compares serial numbers only, so the
						// new Device objects from each poll match the earlier ones.
						if ( !_oConnectedDevices.Contains( each_device ) )
						{
							// Both events are raised on the worker thread, not on the thread that
							// called BeginDynamicUpdates.
							if ( OnDeviceConnected != null )
								OnDeviceConnected( each_device );
						}
					}
					foreach ( Device each_device in _oConnectedDevices )
					{
						if ( !_oConnectionUpdatedDevices.Contains( each_device ) )
						{
							if ( OnDeviceDisconnected != null )
								OnDeviceDisconnected( each_device );
						}
					}

					_oConnectedDevices		= _oConnectionUpdatedDevices;

					// Cancellation is checked once per loop, so after EndDynamicUpdates the worker
					// stops only once the current poll and this one-second pause have finished.
					System.Threading.Thread.Sleep( 1000 );
				}
			};

			_DynamicBackgroundWorker.RunWorkerAsync();
		}

		public static void EndDynamicUpdates()
		{
			// Only requests cancellation and returns at once; it does not wait for the worker to
			// stop.
			if ( _DynamicBackgroundWorker != null && _DynamicBackgroundWorker.IsBusy )
				_DynamicBackgroundWorker.CancelAsync();
		}

		/// <summary>
		/// Runs the devices command on every read and returns new Device objects each time.
		/// </summary>
		public static List<Device> ConnectedDevices
		{
			get
			{
				return GetConnectedDevices();
			}
		}

		public static event DeviceConnectionEvent OnDeviceConnected;

		public static event DeviceConnectionEvent OnDeviceDisconnected;
	}
}
