/*
 * Exposes a static call that clears the parameter variant mappings in the native base layer.
 */
using ManagedBase.LogManaged;

namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Class: AssetHelper
	////////////////////////////////////////////////////////////////////////////////////////
    public unsafe class AssetHelper
    {
		////////////////////////////////////////////////////////////////////////////////////////
		// Function: ClearVariantKeys
		//
		// Clears the internal parameter variant mappings.
		//
        public static void ClearVariantKeys()
        {
            // Forwards straight to the native side and returns nothing.
            VisBaseManaged.ClearVariantKeys();
        }
    }

}
