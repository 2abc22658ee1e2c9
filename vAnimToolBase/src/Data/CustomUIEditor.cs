using System.ComponentModel.Design;
using System.Drawing.Design;

namespace vAnimToolBase.Data
{
	/// <summary>
	/// Editor attached to the chain's sequence list; with no overrides it adds no editing behavior
	/// beyond the base class.
	/// </summary>
	public class CustomUIEditor : UITypeEditor
	{
		/// <summary>
		/// Constructor of CustomUIEditor class.
		/// </summary>
		public CustomUIEditor()
		{
		}

		
	}
}
