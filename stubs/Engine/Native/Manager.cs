// Stand-in for the native engine: Vision::Runtime's allocation and resource preview calls.
namespace Vision.Runtime
{
    public static unsafe class Manager
    {
        public static void* VBaseAlloc(int iSize)
        {
            return EngineStandIn.Alloc(iSize);
        }

        public static VTexture2DPreview* VTexture2DPreview_Init(VTexture2DPreview* pPreview, VManagedResource* pResource)
        {
            pPreview->m_pResource = pResource;
            return pPreview;
        }
    }
}
