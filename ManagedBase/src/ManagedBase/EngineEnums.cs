/*
 * Public enums for engine debug rendering, lighting, render order, sRGB handling and shader
 * settings. DebugRenderFlags_e, RenderOrderBits_e and ShaderLoadSaveFlags_e use bit values meant
 * to be combined with bitwise OR, although only RenderOrderBits_e has [Flags].
 * ShaderLoadSaveFlags_e gives some values two names, so turning a number back into a name is
 * ambiguous.
 */
using System;

namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Enum: DebugRenderFlags_e
	////////////////////////////////////////////////////////////////////////////////////////
    public enum DebugRenderFlags_e
    {
        /// <summary>
        /// Single bits from 2 up to 65536; the value 1 is not used. For example, FrameRate |
        /// PolygonCount is 1536. Without [Flags], ToString of a combination prints the number
        /// rather than the names.
        /// </summary>
        ObjectTriangleCount = 2,
        ObjectVisibilityBox = 4,
        ObjectVisibilityAssignment = 8,
        VisibilityObjects = 16,
        VisibilityZones = 32,
        Portals = 64,
        LightInfluenceBox = 128,
        TraceLines = 256,
        PolygonCount = 512,
        FrameRate = 1024,
        PerformanceCounters = 2048,
        ScriptStatistics = 4096,
        ObjectRenderOrder = 8192,
        ThreadWorkload = 16384,
        StreamingZones = 32768,
        ResourceStatistics = 65536,
    }

	////////////////////////////////////////////////////////////////////////////////////////
	// Enum: LightingMethod_e
	////////////////////////////////////////////////////////////////////////////////////////
    public enum LightingMethod_e
    {
        /// <summary>
        /// Sequential values from 0 to 3, used as a single choice rather than combined.
        /// </summary>
        Fullbright = 0,
        Lightmapping = 1,
        LightGrid = 2,
        DynamicOnly = 3,
    }

	////////////////////////////////////////////////////////////////////////////////////////
	// Enum: RenderOrderBits_e
	////////////////////////////////////////////////////////////////////////////////////////
    [Flags]
    public enum RenderOrderBits_e
    {
        /// <summary>
        /// Each member is a distinct bit from 1 to 262144. With [Flags], ToString of a combination
        /// such as 3 gives "PreRendering, PrePrimaryOpaquePassGeometry".
        /// </summary>
        PreRendering = 1,
        PrePrimaryOpaquePassGeometry = 2,
        PrePrimaryOpaquePassEntities = 4,
        PreSecondaryOpaquePassGeometry = 8,
        PreSecondaryOpaquePassEntities = 16,
        PreOcclusionTests = 32,
        PostOcclusionTests = 64,
        PreTransparentPassGeometry = 128,
        PreTransparentPassEntities = 256,
        PostTransparentPassGeometry = 512,
        Decals = 1024,
        Particles = 2048,
        AdditiveParticles = 4096,
        TranslucentVolumes = 8192,
        PreCoronas = 16384,
        PreScreenMasks = 32768,
        GUI = 65536,
        AfterRendering = 131072,
        Custom = 262144,
    }

	////////////////////////////////////////////////////////////////////////////////////////
	// Enum: SRGBMode_e
	////////////////////////////////////////////////////////////////////////////////////////
    public enum SRGBMode_e
    {
        /// <summary>
        /// Single choice from 0 to 2.
        /// </summary>
        Disable = 0,
        AssumeForDiffuse = 1,
        FromMetadata = 2,
    }

	////////////////////////////////////////////////////////////////////////////////////////
	// Enum: ShaderLoadSaveFlags_e
	////////////////////////////////////////////////////////////////////////////////////////
    public enum ShaderLoadSaveFlags_e
    {
        /// <summary>
        /// The values 1, 2 and 16 each have two names, such as IgnoreDescriptions and SaveAll for
        /// 1, so Enum.ToString may return either name. No member has the value 2048.
        /// </summary>
        None = 0,
        IgnoreDescriptions = 1,
        SaveAll = 1,
        AllByteCodePlatforms = 2,
        SaveCompiled = 2,
        IgnoreCompilingFailed = 4,
        SavePlatformBinaries = 8,
        IgnorePlatformBinaries = 16,
        MissingPlatformHandlerAsError = 16,
        IncludeDebugInfo = 32,
        NoOptimization = 64,
        ForcePartialPrecision = 128,
        PreferFlowControl = 256,
        ForceRecompilation = 512,
        BreakOnFirstError = 1024,
        KeepPermutationSources = 4096,
    }

	////////////////////////////////////////////////////////////////////////////////////////
	// Enum: ShaderPassType_e
	////////////////////////////////////////////////////////////////////////////////////////
    public enum ShaderPassType_e
    {
        /// <summary>
        /// AUTO is 0, and the forced passes are the bits 1, 2 and 4.
        /// </summary>
        AUTO = 0,
        Force_PrimaryOpaquePass = 1,
        Force_TransparentPass = 2,
        Force_SecondaryOpaquePass = 4,
    }
}
