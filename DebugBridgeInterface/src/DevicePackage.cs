/*
 * Holds the name, code path, data directory and target SDK version of one package read from a
 * device's dumpsys output, together with the Device it came from. Uninstall passes the name to
 * that device's UninstallApp and discards the result.
 */
using System;

namespace DebugBridgeInterface
{
	public class DevicePackage
	{
		private Device _Device;

		private string _Name;
		private string _CodePath;
		private string _DataDirectory;
		private int _TargetSDKVersion;

		internal DevicePackage( Device Device, string Name, string CodePath, string DataDirectory, int TargetSDKVersion )
		{
			_Device		= Device;
			_Name		= Name;
			_CodePath	= CodePath;
			_DataDirectory	= DataDirectory;
			_TargetSDKVersion	= TargetSDKVersion;
		}

		public void Uninstall()
		{
			_Device.UninstallApp( _Name );
		}

		public String Name
		{
			get
			{
				return _Name;
			}
		}
		public String CodePath
		{
			get
			{
				return _CodePath;
			}
		}
		public String DataDirectory
		{
			get
			{
				return _DataDirectory;
			}
		}
		public int TargetSDKVersion
		{
			get
			{
				return _TargetSDKVersion;
			}
		}

		public override string ToString()
		{
			return _Name + " [" + _CodePath + "]";
		}
	}

}
