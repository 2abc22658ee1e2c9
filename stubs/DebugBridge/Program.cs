// Stand-in for the device debug-bridge program (adb, sdb) and its devices: answers DebugBridgeInterface's command lines from device state kept in a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace DebugBridge
{
	/// <summary>
	/// The state folder is $DEBUG_BRIDGE_DEVICES, else "devices" beside this program. Each sub-folder is a
	/// connected device, named by its serial number, and holds (all files optional, lines tab separated):
	///   packages  - the installed packages: name, target SDK version
	///   processes - the running processes: user, pid, parent pid, name
	///   log       - the device log in brief format: "P/Tag(pid): message", P one of V D I W E F
	/// The file "server" holds the bridge server's state: "running" or "stopped", then how often it started.
	/// </summary>
	static class Program
	{
		static string						s_StateDirectory;

		const string						c_Priorities				= "VDIWEFS";

		static int Main( string[] Args )
		{
			s_StateDirectory										= Environment.GetEnvironmentVariable( "DEBUG_BRIDGE_DEVICES" );
			if ( string.IsNullOrEmpty( s_StateDirectory ) )
				s_StateDirectory									= Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "devices" );
			Directory.CreateDirectory( s_StateDirectory );

			List<string> oArgs										= new List<string>( Args );
			string sSerial											= null;
			if ( oArgs.Count >= 2 && oArgs[0] == "-s" )
			{
				sSerial												= oArgs[1];
				oArgs.RemoveRange( 0, 2 );
			}
			string sCommand											= oArgs.Count > 0 ? oArgs[0] : string.Empty;

			if ( sCommand == "kill-server" )
			{
				WriteServerState( false, ReadServerStarts() );
				return 0;
			}
			StartServer();
			if ( sCommand == "start-server" )
				return 0;
			if ( sCommand == "devices" )
			{
				Console.WriteLine( "List of devices attached" );
				foreach ( string sDevice in Directory.GetDirectories( s_StateDirectory ).OrderBy( s => s, StringComparer.Ordinal ) )
					Console.WriteLine( Path.GetFileName( sDevice ) + "\tdevice" );
				Console.WriteLine();
				return 0;
			}

			string sDeviceDirectory									= FindDevice( sSerial );
			if ( sDeviceDirectory == null )
				return 1;

			string sArgument										= oArgs.Count > 1 ? oArgs[1] : string.Empty;
			switch ( sCommand )
			{
			case "reboot":
				// What the device keeps in memory is gone after a reboot; installed packages stay.
				File.Delete( Path.Combine( sDeviceDirectory, "processes" ) );
				File.Delete( Path.Combine( sDeviceDirectory, "log" ) );
				return 0;

			case "install":
				if ( oArgs.Count == 2 )
					return Install( sDeviceDirectory, sArgument );
				break;

			case "uninstall":
				if ( oArgs.Count == 2 )
				{
					List<string[]> oPackages						= ReadTable( sDeviceDirectory, "packages" );
					int nRemoved									= oPackages.RemoveAll( p => p[0] == sArgument );
					WriteTable( sDeviceDirectory, "packages", oPackages );
					Console.WriteLine( nRemoved > 0 ? "Success!" : "Failure" );
					return 0;
				}
				break;

			case "shell":
				if ( sArgument == "ps" )
					return ListProcesses( sDeviceDirectory );
				if ( sArgument == "kill" && oArgs.Count == 3 )
				{
					List<string[]> oProcesses						= ReadTable( sDeviceDirectory, "processes" );
					// The stub removes any listed process by pid with no permission check, unlike
					// a device, where the shell user cannot kill other apps' processes.
					if ( oProcesses.RemoveAll( p => p[1] == oArgs[2] ) == 0 )
						Console.WriteLine( "kill: " + oArgs[2] + ": No such process" );
					WriteTable( sDeviceDirectory, "processes", oProcesses );
					return 0;
				}
				if ( sArgument == "dumpsys" )
					return DumpPackages( sDeviceDirectory );
				break;

			case "logcat":
				if ( sArgument == "-c" )
				{
					File.Delete( Path.Combine( sDeviceDirectory, "log" ) );
					return 0;
				}
				// Every word after logcat is taken as a filter here, so options such as -d or -v
				// become tags; real logcat treats them as options, and with -d it prints the log
				// and exits instead of following it.
				return FollowLog( sDeviceDirectory, oArgs.Skip( 1 ) );
			}

			Console.Error.WriteLine( "error: unknown command: " + string.Join( " ", oArgs ) );
			return 1;
		}

		#region Server
		static int ReadServerStarts()
		{
			string sFile											= Path.Combine( s_StateDirectory, "server" );
			string[] oFields										= File.Exists( sFile ) ? File.ReadAllText( sFile ).Split( ' ' ) : new string[0];
			int nStarts												= 0;
			if ( oFields.Length == 2 )
				int.TryParse( oFields[1], out nStarts );
			return nStarts;
		}

		static void WriteServerState( bool bRunning, int nStarts )
		{
			File.WriteAllText( Path.Combine( s_StateDirectory, "server" ), ( bRunning ? "running " : "stopped " ) + nStarts );
		}

		static void StartServer()
		{
			string sFile											= Path.Combine( s_StateDirectory, "server" );
			if ( File.Exists( sFile ) && File.ReadAllText( sFile ).StartsWith( "running" ) )
				return;

			Console.WriteLine( "* daemon not running. starting it now *" );
			WriteServerState( true, ReadServerStarts() + 1 );
			Console.WriteLine( "* daemon started successfully *" );
		}
		#endregion

		#region Device state
		static string FindDevice( string sSerial )
		{
			if ( sSerial != null )
			{
				string sDevice										= Path.Combine( s_StateDirectory, sSerial );
				if ( Directory.Exists( sDevice ) )
					return sDevice;
				Console.Error.WriteLine( "error: device '" + sSerial + "' not found" );
				return null;
			}

			string[] oDevices										= Directory.GetDirectories( s_StateDirectory );
			if ( oDevices.Length == 1 )
				return oDevices[0];
			Console.Error.WriteLine( oDevices.Length == 0 ? "error: no devices found" : "error: more than one device" );
			return null;
		}

		static List<string[]> ReadTable( string sDeviceDirectory, string sName )
		{
			string sFile											= Path.Combine( sDeviceDirectory, sName );
			if ( !File.Exists( sFile ) )
				return new List<string[]>();
			return File.ReadAllLines( sFile ).Where( s => s.Length > 0 ).Select( s => s.Split( '\t' ) ).ToList();
		}

		static void WriteTable( string sDeviceDirectory, string sName, List<string[]> oRows )
		{
			File.WriteAllLines( Path.Combine( sDeviceDirectory, sName ), oRows.Select( r => string.Join( "\t", r ) ) );
		}
		#endregion

		#region Commands
		static int Install( string sDeviceDirectory, string sFile )
		{
			// The file is named relative to the working directory the bridge was started in.
			string sPath											= Path.GetFullPath( sFile );
			if ( !File.Exists( sPath ) )
			{
				Console.Error.WriteLine( "error: can't find '" + sFile + "' to install" );
				return 1;
			}

			Console.WriteLine( "\tpkg: /data/local/tmp/" + Path.GetFileName( sPath ) );

			// A stand-in package is a zip holding a plain-text AndroidManifest.xml.
			string sPackage;
			string sTargetSDK;
			try
			{
				// An APK built by the Android tools stores its manifest as binary XML, which
				// XDocument cannot load, so the stub reports it as not an APK where a device would
				// install it.
				using ( ZipArchive oArchive = new ZipArchive( File.OpenRead( sPath ) ) )
				{
					ZipArchiveEntry oEntry							= oArchive.GetEntry( "AndroidManifest.xml" );
					XElement oManifest								= XDocument.Load( oEntry.Open() ).Root;
					XElement oUsesSDK								= oManifest.Element( "uses-sdk" );
					XNamespace oAndroid								= "http://schemas.android.com/apk/res/android";
					sPackage										= (string)oManifest.Attribute( "package" );
					// Without targetSdkVersion the stub records 1 and ignores minSdkVersion,
					// unlike Android, which then takes the target from minSdkVersion.
					sTargetSDK										= oUsesSDK != null ? (string)oUsesSDK.Attribute( oAndroid + "targetSdkVersion" ) : null;
				}
			}
			catch ( Exception )
			{
				sPackage											= null;
				sTargetSDK											= null;
			}
			if ( string.IsNullOrEmpty( sPackage ) )
			{
				Console.WriteLine( "Failure [INSTALL_PARSE_FAILED_NOT_APK]" );
				return 0;
			}

			List<string[]> oPackages								= ReadTable( sDeviceDirectory, "packages" );
			if ( oPackages.Any( p => p[0] == sPackage ) )
			{
				Console.WriteLine( "Failure [INSTALL_FAILED_ALREADY_EXISTS]" );
				return 0;
			}
			oPackages.Add( new string[] { sPackage, sTargetSDK ?? "1" } );
			WriteTable( sDeviceDirectory, "packages", oPackages );
			Console.WriteLine( "Success!" );
			return 0;
		}

		static int ListProcesses( string sDeviceDirectory )
		{
			Console.WriteLine( "USER     PID   PPID  VSIZE  RSS     WCHAN    PC         NAME" );
			foreach ( string[] oProcess in ReadTable( sDeviceDirectory, "processes" ) )
				Console.WriteLine( string.Format( "{0,-8} {1,-5} {2,-5} {3,-6} {4,-7} {5,-8} {6,-10} S {7}", oProcess[0], oProcess[1], oProcess[2], 0, 0, "ffffffff", "00000000", oProcess[3] ) );
			return 0;
		}

		static int DumpPackages( string sDeviceDirectory )
		{
			Console.WriteLine( "DUMP OF SERVICE package:" );
			Console.WriteLine( "Packages:" );
			foreach ( string[] oPackage in ReadTable( sDeviceDirectory, "packages" ) )
			{
				string sCodePath									= "/data/app/" + oPackage[0] + "-1.apk";
				Console.WriteLine( "  Package [" + oPackage[0] + "] (" + ( oPackage[0].GetHashCode() & 0x7fffffff ).ToString( "x8" ) + "):" );
				Console.WriteLine( "    codePath=" + sCodePath );
				Console.WriteLine( "    resourcePath=" + sCodePath );
				Console.WriteLine( "    dataDir=/data/data/" + oPackage[0] );
				Console.WriteLine( "    targetSdk=" + oPackage[1] );
				Console.WriteLine( "    pkgFlags=0x0 installStatus=1" );
			}
			return 0;
		}

		/// <summary>
		/// Prints the log lines the filters let through ("Tag:P" shows Tag from priority P up, "*:S"
		/// silences the rest), then keeps printing new lines until the device goes or the bridge is killed.
		/// </summary>
		static int FollowLog( string sDeviceDirectory, IEnumerable<string> oFilters )
		{
			Dictionary<string, int> oLevels							= new Dictionary<string, int>();
			foreach ( string sFilter in oFilters )
			{
				int iColon											= sFilter.LastIndexOf( ':' );
				oLevels[iColon < 0 ? sFilter : sFilter.Substring( 0, iColon )]	= iColon < 0 ? 0 : Math.Max( 0, c_Priorities.IndexOf( sFilter[iColon + 1] ) );
			}

			string sLogFile											= Path.Combine( sDeviceDirectory, "log" );
			int nLinesShown											= 0;
			while ( Directory.Exists( sDeviceDirectory ) )
			{
				// Only whole lines count; the part after the last newline may still be being written.
				string[] oLines										= File.Exists( sLogFile ) ? File.ReadAllText( sLogFile ).Split( '\n' ) : new string[] { "" };
				int nLines											= oLines.Length - 1;
				if ( nLines < nLinesShown )
					nLinesShown										= 0;
				for ( ; nLinesShown < nLines; ++nLinesShown )
				{
					string sLine									= oLines[nLinesShown].TrimEnd( '\r' );
					int iParenthesis								= sLine.IndexOf( '(' );
					int nLevel;
					string sTag										= iParenthesis > 2 && sLine[1] == '/' ? sLine.Substring( 2, iParenthesis - 2 ).Trim() : "";
					if ( !oLevels.TryGetValue( sTag, out nLevel ) && !oLevels.TryGetValue( "*", out nLevel ) )
						nLevel										= 0;
					if ( sLine.Length > 0 && c_Priorities.IndexOf( sLine[0] ) >= nLevel )
						Console.WriteLine( sLine );
				}
				Thread.Sleep( 200 );
			}
			return 0;
		}
		#endregion
	}
}
