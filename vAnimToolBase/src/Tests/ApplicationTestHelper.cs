/*
 * Supplies test helpers tied to a running Windows Forms application. They pump its message queue
 * and locate the test data and temp folders relative to its startup directory.
 */
using System;
using System.IO;

using vAnimToolBase.Helper;

namespace vAnimToolBase.Tests
{
    public class ApplicationTestHelper : TestHelper
    {
          
        public void ProcessEvents()
		{
            System.Windows.Forms.Application.DoEvents();
        }

        public bool TestDataDirExists
		{
			get
			{
                return System.IO.Directory.Exists(this.TestDataDir);
			}
		}

        public String TestDataDir
		{
			get
			{
                String StartPath = System.Windows.Forms.Application.StartupPath;
                // Climbs two folders up from the startup directory into vAnimTool\TestData\Models.
                // The trailing backslash lets callers append a bare filename, as the tests do.
                return FileHelper.ResolveFilename(Path.Combine(StartPath, @"..\..\vAnimTool\TestData\Models" + @"\"));
            }
		}

        public String TestDirectory
        {
            get
            {
                String sPath = Path.Combine(System.Windows.Forms.Application.StartupPath, @"..\..\vAnimTool\TestData\Temp" + @"\");
                sPath = FileHelper.ResolveFilename(sPath);
                return sPath;
            }
        }

	}
}
