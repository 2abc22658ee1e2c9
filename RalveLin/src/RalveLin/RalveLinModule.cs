using System;

namespace RalveLin
{
    /// <summary>
    /// Module-wide helpers of the managed wrapper: archive writing, chain queries and angle conversion
    /// </summary>
    internal static class RalveLinModule
    {
        /// <summary>
        /// Writes the typed native object into the scene archive
        /// </summary>
        public static unsafe void WriteTypedObject(VArchive* pArchive, VTypedObject* pTypedObject)
        {
            NativeMethods.vHavokRef_Export(pArchive, pTypedObject);
        }

        /// <summary>
        /// The number of links of the native constraint chain
        /// </summary>
        public static unsafe uint GetConstraintChainNumLinks(vHavokConstraintChain* pConstraintChain)
        {
            return NativeMethods.vHavokConstraintChain_GetNumLinks(pConstraintChain);
        }

        /// <summary>
        /// How far the chain's links are from the path between its anchors
        /// </summary>
        public static unsafe float GetConstraintChainApproximationError(vHavokConstraintChain* pConstraintChain)
        {
            return NativeMethods.vHavokConstraintChain_GetApproximationError(pConstraintChain);
        }

        public static float RadiansToDegrees(float fRadians)
        {
            return fRadians * (float)(180.0 / Math.PI);
        }

        public static float DegreesToRadians(float fDegrees)
        {
            return fDegrees * (float)(Math.PI / 180.0);
        }
    }
}
