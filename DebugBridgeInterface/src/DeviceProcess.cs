/*
 * Holds the PID and command of one process from a device's ps output and acts on that process
 * through bridge commands on the owning Device.
 */
using System;
using System.Collections.Generic;

namespace DebugBridgeInterface
{
	public class DeviceProcess
	{
		private string		_Name;
		private int			_Pid;
		private Device		_Device;

		internal DeviceProcess( Device Device, string Name, int Pid )
		{
			_Device			= Device;
			_Name			= Name;
			_Pid			= Pid;
		}

		/// <summary>
		/// Sends a shell kill for this PID to the device; the command's result is ignored.
		/// </summary>
		public void Kill()
		{
			DebugBridge.ExecuteCommand( "shell kill " + _Pid, _Device );
		}

		/// <param name="Timeout">Timeout in seconds</param>
		public bool WaitForExit( int Timeout )
		{
				// Polls the device's process list every 2.5 seconds and returns true once the PID
				// is gone, or false when time runs out; a negative Timeout waits up to 365 days.
				// Example: a Timeout of 10 checks at about 0, 2.5, 5 and 7.5 seconds, plus the
				// time each ps takes.
				DateTime _oStartTime				= DateTime.Now;
				DateTime _oEndTime					= _oStartTime + TimeSpan.FromSeconds( Timeout );

				if ( Timeout < 0 )
					_oEndTime						= _oStartTime + TimeSpan.FromDays( 365 );

				while ( DateTime.Now < _oEndTime )
				{
					List<DeviceProcess> _oProcesses	= _Device.Processes;

					if ( _oProcesses.Find( ( DeviceProcess Proc ) => Proc.Pid == Pid ) == null )
						return true;

					System.Threading.Thread.Sleep( 2500 );
				}

			return false;
		}

		public bool WaitForExit()
		{
			return WaitForExit( -1 );
		}

		public String Name
		{
			get
			{
				return _Name;
			}
		}
		public int Pid
		{
			get
			{
				return _Pid;
			}
		}

		public override string ToString()
		{
			return _Name + " [" + _Pid + "]";
		}
	}
}
