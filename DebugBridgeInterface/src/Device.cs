/*
 * Represents one device by its serial number and runs per-device bridge commands through
 * DebugBridge.ExecuteCommand with itself as the target. Package and process lists are rebuilt on
 * every property read by parsing dumpsys and ps shell output line by line. Logcat listening runs
 * the logcat command on a background worker that blocks until the process ends. Lines flow to
 * subscribers of OnLogcatMessageReceived, and EndLogcatListening kills the process through the
 * handle field that command writes. Equality and hashing use the serial number alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace DebugBridgeInterface
{
	public delegate void DeviceLogcatMessageReceived( string Message );

	public class Device
	{
		#region Private Fields
		private string					_PlatformName;
		private string					_SerialNumber;

		/// <summary>
		/// Set while a logcat command runs and cleared by the worker when that command returns;
		/// while it is non-null, BeginLogcatListening refuses to start again.
		/// </summary>
		private Process					_LogcatProcessHandle;

		/// <summary>
		/// Backing delegate for OnLogcatMessageReceived, swapped atomically by the event's add and
		/// remove accessors.
		/// </summary>
		DeviceLogcatMessageReceived		_de_OnLogcatMessageReceived;
		#endregion

		#region Private Methods
		internal Device( string PlatformName, string SerialNumber )
		{
			_PlatformName = PlatformName;
			_SerialNumber = SerialNumber;
		}

		/// <summary>
		/// Parses dumpsys output as a small state machine. A Package [name] header starts a
		/// package, later codePath, dataDir and targetSdk lines fill in its values, and a pkgFlags
		/// and installStatus line adds it to the list. Lines before the first header are ignored,
		/// and values are not reset at a new header, so each keeps its last setting until a
		/// matching line replaces it.
		/// </summary>
		private List<DevicePackage> GetPackagesOnDevice()
		{
			List<DevicePackage> _oDevicePackages		= new List<DevicePackage>();

			List<string> _oOutputLines					= new List<string>();
			if ( DebugBridge.ExecuteCommand( "shell dumpsys", this, ref _oOutputLines ) )
			{
				// Example header: "  Package [com.example.app] (41a2b3c4):" gives the name
				// com.example.app.
				Regex _oPackageHeaderRegex				= new Regex(@"\s+Package\s+\[(?<Name>[\w\d\-_\.]+)\]\s+\([\d\w]+\)");
				Regex _oPackageFooterRegex				= new Regex(@"\s*pkgFlags=\d+x\d+\s+installStatus=");
				Regex _oPackagePathRegex				= new Regex(@"\s*codePath=(?<Path>[/\w\d\-_\.]+)");
				Regex _oPackageDataDirRegex				= new Regex(@"\s*dataDir=(?<Path>[/\w\d\-_\.]+)");
				Regex _oPackageTargetSDKRegex			= new Regex(@"\s*targetSdk=(?<Version>\d+)");

				string sPackageName						= string.Empty;
				string sPackagePath						= string.Empty;
				string sPackageDataDirectory			= string.Empty;
				int nPackageTargetSDKVersion			= -1;

				foreach ( string sLine in _oOutputLines )
				{
					Match _oPackageHeader				= _oPackageHeaderRegex.Match( sLine );
					if ( _oPackageHeader.Length > 0 )
					{
						sPackageName					= _oPackageHeader.Groups["Name"].Value;
					}
					else if ( sPackageName != string.Empty )
					{
						Match _oPackagePath				= _oPackagePathRegex.Match( sLine );
						if ( _oPackagePath.Length > 0 )
						{
							sPackagePath				= _oPackagePath.Groups["Path"].Value;
						}
						else
						{
							Match _oPackageDataDir		= _oPackageDataDirRegex.Match( sLine );
							if ( _oPackageDataDir.Length > 0 )
							{
								sPackageDataDirectory	= _oPackageDataDir.Groups["Path"].Value;
							}
							else
							{
								Match _oPackageTargetSDK	= _oPackageTargetSDKRegex.Match( sLine );
								if ( _oPackageTargetSDK.Length > 0 )
								{
									// The pattern allows digits only, so parsing fails only on
									// overflow, which leaves the version at 0.
									int.TryParse( _oPackageTargetSDK.Groups["Version"].Value, out nPackageTargetSDKVersion );
								}
								else
								{
									Match _oPackageFooter	= _oPackageFooterRegex.Match( sLine );
									if ( _oPackageFooter.Length > 0 )
									{
										_oDevicePackages.Add( new DevicePackage( this, sPackageName, sPackagePath, sPackageDataDirectory, nPackageTargetSDKVersion ) );
									}
									else
									{
										// Unused lines
									}
								}
							}
						}
					}
					else
					{
						// Not currently logging a package
					}
				}
			}

			return _oDevicePackages;
		}

		private List<DeviceProcess> GetProcessesOnDevice()
		{
			List<DeviceProcess> _oProcesses			= new List<DeviceProcess>();

			List<string> _oOutputLines				= new List<string>();
			if ( DebugBridge.ExecuteCommand( "shell ps", this, ref _oOutputLines ) )
			{
				// Expects the ps columns user, PID, parent PID, virtual size, resident size, wait
				// channel, program counter, a one-letter state and the command; only PID and
				// command are kept.
				Regex _oPsRegex						= new Regex(@"(?<User>[\d\w_\-]+)\s+(?<Pid>\d+)\s+(?<PPid>\d+)\s+(?<VSize>\d+)\s+(?<RSS>\d+)\s+(?<WChan>[\d\w]+)\s+(?<PC>[\d\w]+)\s+[A-Z]\s+(?<Cmd>[\d\w\/\.]+)");
				foreach ( string sOutputLine in _oOutputLines )
				{
					Match _oPsMatch					= _oPsRegex.Match( sOutputLine );
					if ( _oPsMatch != null && _oPsMatch.Groups.Count > 1 )
					{
						Int32 iPid					= Int32.Parse( _oPsMatch.Groups["Pid"].Value );
						String sCommand				= _oPsMatch.Groups["Cmd"].Value;

						_oProcesses.Add( new DeviceProcess( this, sCommand, iPid ) );
					}
				}
			}

			return _oProcesses;
		}
		#endregion

		#region Public Interface

		/// <summary>
		/// Uninstall the app on the device
		/// </summary>
		public bool UninstallApp( string PackageIdentifier )
		{
			// An empty identifier, or one with characters other than letters, digits, underscore,
			// dot and hyphen, returns false without running anything, because the identifier goes
			// straight into the command line.
			if ( string.IsNullOrEmpty( PackageIdentifier ) || !Regex.IsMatch( PackageIdentifier, @"^[\w\.\-]+$" ) )
				return false;

			return DebugBridge.ExecuteCommand( "uninstall " + PackageIdentifier, this );
		}

		/// <summary>
		/// Install the specified APK on the device
		/// </summary>
		public bool InstallAPK( string APKPath )
		{
			// Relative paths are resolved against the current directory, so "app.apk" becomes the
			// full path of app.apk in that directory.
			if ( !Path.IsPathRooted( APKPath ) )
			{
				APKPath					= Path.Combine( Environment.CurrentDirectory, APKPath );
				APKPath					= Path.GetFullPath( APKPath );
			}

			if ( !File.Exists( APKPath ) )
				return false;

			string sAPKDirectory		= Path.GetDirectoryName( APKPath );
			string sAPKFilename			= Path.GetFileName( APKPath );

			List<string> _oOutput		= new List<string>();
			// The tool runs in the APK's folder and receives only the quoted file name, so folder
			// names never appear in the command; a nonzero exit returns false before any output is
			// read.
			if ( !DebugBridge.ExecuteCommand( "install \"" + sAPKFilename + "\"", this, sAPKDirectory, ref _oOutput ) )
			{
				return false;
			}

			foreach ( string sLine in _oOutput )
			{
				// An APK that is already installed also counts as success.
				if ( sLine.Contains( "Success!" ) || sLine.Contains( "FAILED_ALREADY_EXISTS" ) )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Reboot the device
		/// </summary>
		public void Reboot()
		{
			DebugBridge.ExecuteCommand( "reboot", this );
		}

		/// <summary>
		/// Lock-free add and remove: each loop builds the new delegate from the value it read and
		/// retries when another thread has swapped the field in between.
		/// </summary>
		public event DeviceLogcatMessageReceived OnLogcatMessageReceived
		{
			add
			{
				DeviceLogcatMessageReceived _oComparisonHandler;
				DeviceLogcatMessageReceived _oInitialValue;

				_oComparisonHandler			= _de_OnLogcatMessageReceived;
				do
				{
					_oInitialValue			= _oComparisonHandler;
					DeviceLogcatMessageReceived	_oNewValue	= (DeviceLogcatMessageReceived)Delegate.Combine( _oInitialValue, value );

					_oComparisonHandler		= System.Threading.Interlocked.CompareExchange( ref _de_OnLogcatMessageReceived, _oNewValue, _oInitialValue ); 
				}
				while ( _oComparisonHandler != _oInitialValue );
			}

			remove
			{
				DeviceLogcatMessageReceived _oComparisonHandler;
				DeviceLogcatMessageReceived _oInitialValue;

				_oComparisonHandler			= _de_OnLogcatMessageReceived;
				do
				{
					_oInitialValue			= _oComparisonHandler;
					DeviceLogcatMessageReceived	_oNewValue	= (DeviceLogcatMessageReceived)Delegate.Remove( _oInitialValue, value );

					_oComparisonHandler		= System.Threading.Interlocked.CompareExchange( ref _de_OnLogcatMessageReceived, _oNewValue, _oInitialValue ); 
				}
				while ( _oComparisonHandler != _oInitialValue );
			}
		}

		/// <summary>
		/// Example: the tags MyApp and GL produce " MyApp:V GL:V *:S", which shows all priorities
		/// for those two tags and silences every other tag; with no tags no filter is added.
		/// </summary>
		public void BeginLogcatListening( params string[] Tags )
		{
			if ( _LogcatProcessHandle != null )
			{
				DebugBridge.CreateInterfaceMessage( InterfaceMessageSeverity.Warning, "BeginLogcatListening() called while still listening. Please end listening first by calling EndLogcatListening()" );
				return;
			}

			string sTagFilterString		= string.Empty;
			foreach ( string sTag in Tags )
			{
				sTagFilterString		+= " " + sTag + ":V";
			}
			if ( Tags.Length > 0 )
			{
				sTagFilterString		+= " *:S";
			}

			BackgroundWorker oLogcatReaderWorker	= new BackgroundWorker();
			oLogcatReaderWorker.DoWork				+= ( object sender, DoWorkEventArgs e ) =>
			{
				string sLogcatArgs		= "logcat " + sTagFilterString;

				// The out argument writes the field directly once the process starts, so
				// EndLogcatListening can reach it. The call then blocks this worker until logcat
				// exits, and afterwards the field is cleared so listening can begin again.
				DebugBridge.ExecuteCommand( sLogcatArgs, this, string.Empty, new DataReceivedEventHandler( LogcatDataReceivedHandler ), out _LogcatProcessHandle );
				_LogcatProcessHandle	= null;
			};
			oLogcatReaderWorker.RunWorkerAsync();
		}

		public void EndLogcatListening()
		{
			// Killing the process ends the blocked ExecuteCommand on the worker, which then clears
			// the handle; an exception from Kill is taken to mean the process has already ended.
			if (_LogcatProcessHandle != null)
				try
				{
					_LogcatProcessHandle.Kill();
				}
				catch (Exception)
				{ //the process has already been killed, this is acceptable
				}
		}

		public void ClearLogcat()
		{
			DebugBridge.ExecuteCommand( "logcat -c", this );
		}

		/// <summary>
		/// Empty lines, and the null sent when a stream closes, are not forwarded.
		/// </summary>
		private void LogcatDataReceivedHandler( object sender, DataReceivedEventArgs e )
		{
			if ( !string.IsNullOrEmpty( e.Data ) && _de_OnLogcatMessageReceived != null )
				_de_OnLogcatMessageReceived( e.Data );
		}
		#endregion

		#region Public Properties
		public string SerialNumber
		{
			get { return _SerialNumber; }
		}

		public string PlatformName
		{
			get { return _PlatformName; }
		}

		/// <summary>
		/// Each read runs ps on the device again; the list is not cached.
		/// </summary>
		public List<DeviceProcess> Processes
		{
			get
			{
				return GetProcessesOnDevice(); 
			}
		}

		public List<DevicePackage> Packages
		{
			get { return GetPackagesOnDevice(); }
		}
		#endregion

		public override string ToString()
		{
			return "Device - " + _SerialNumber;
		}

		/// <summary>
		/// Hash and equality use only the serial number, which lets BeginDynamicUpdates match
		/// Device objects created by different polls; the platform name is not compared.
		/// </summary>
		public override int GetHashCode()
		{
			return _SerialNumber.GetHashCode();
		}

		public override bool Equals( object obj )
		{
			Device _oDevice = obj as Device;
			if ( _oDevice != null && _oDevice.SerialNumber == SerialNumber )
				return true;

			return false;
		}
	}
}
