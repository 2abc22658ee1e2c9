using CSharpFramework.Scene;
using CSharpFramework.Serialization;

namespace ManagedFramework {
    /// <summary>
    /// empty material provider: used when no mesh is selected in the model viewer
    /// </summary>
    public class EmptyMaterialProvider : IMaterialProvider
    {
        /// <summary>
        /// Allocates zero materials so the provider is valid but empty; if allocation throws, the
        /// partly built object is disposed before the exception propagates.
        /// </summary>
        public EmptyMaterialProvider()
            : base((string)null)
        {
            bool bSuccess = false;
            try
            {
                AllocateMaterials(0); // that's all we need :)
                bSuccess = true;
            }
            finally
            {
                if (!bSuccess)
                    Dispose();
            }
        }

        public override string DisplayName
        {
            get
            {
                return "<no mesh selected>";
            }
        }

        public override bool SupportsVariants
        {
            get
            {
                bool isTrueFlag = false;
                return isTrueFlag;
            }
        }
    }
}
