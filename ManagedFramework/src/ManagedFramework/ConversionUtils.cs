/*
 * Static helpers that move data between native engine structures, reached through unsafe pointers,
 * and the editor's managed types: a 3x3 matrix, shader effect configs, value and property types,
 * dynamic property attributes and values, trigger component links, and color curve points. Shader
 * effect data flows from a compiled effect through its resource and library into a
 * ShaderEffectConfig, whose parameter list is rebuilt before the effect's instance parameter
 * string is parsed into it. The type mappers resolve managed types by full name through
 * SerializationHelper.GetType and return null for engine types they do not handle. DEBUG is
 * defined at the top of the file so that the Debug.Assert calls here are compiled in whatever the
 * build configuration.
 */
#define DEBUG
using System;
using System.Diagnostics;

using CSharpFramework;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using CSharpFramework.BaseTypes;
using CSharpFramework.PropertyEditors;
using CSharpFramework.AssetManagement;

namespace ManagedFramework
{
    /// <summary>
    /// This class includes some static methods to convert native Vision objects into managed C# objects
    /// </summary>
    public partial class ConversionUtils
    {
        /// <summary>
        /// Reads the native matrix as nine consecutive floats and transposes their storage order.
        /// Native indices 0, 3 and 6 become the first three arguments of Set, so native element 1
        /// lands in the fourth argument, not the second.
        /// </summary>
        public static unsafe Matrix3F VisMatrix3x3ToMatrix3F(hkvMat3* mat)
        {
            Matrix3F matRes = new Matrix3F();
            float* pElements = (float*)mat;
            matRes.Set(pElements[0], pElements[3], pElements[6],
                       pElements[1], pElements[4], pElements[7],
                       pElements[2], pElements[5], pElements[8]);
            return matRes;
        }

        /// <summary>
        /// Callers pass yaw, pitch, roll, but the helper takes them in the reverse order (roll,
        /// pitch, yaw), so the arguments are swapped here. Callers must not reorder them
        /// themselves.
        /// </summary>
        public static unsafe void CreateRotationMatrix(hkvMat3* destmat, float fYaw, float fPitch, float fRoll)
        {
            VMathHelpers.CreateRotationMatrix(destmat, fRoll, fPitch, fYaw);
        }

        /// <summary>
        /// Packs the two booleans into a bit mask for the flag-based overload: models set bit
        /// 0x0001 and force-unique sets 0x0002. For example, both true gives 3 and both false gives
        /// 0. The third argument is always passed as null.
        /// </summary>
        public static unsafe VCompiledEffect* GetShaderEffect(ShaderEffectConfig pFXConfig, bool bForModels, bool bForceUnique)
        {
            int iFlags = 0;
            if (bForModels)
                iFlags |= 0x0001;
            if (bForceUnique)
                iFlags |= 0x0002;

            return GetShaderEffect(pFXConfig, iFlags, null);
        }

        /// <summary>
        /// A null source effect yields null instead of an empty config. Otherwise a new config is
        /// created with no owning scene object and filled through UpdateShaderEffectConfig.
        /// </summary>
        public static unsafe ShaderEffectConfig GetShaderEffectConfig(VShaderEffectLib* pLib, VShaderEffectResource* pResource, VCompiledEffect* pSourceFX)
        {
            if (pSourceFX == null)
                return null;
            ShaderEffectConfig pResult = new ShaderEffectConfig((ISceneObject)null);
            UpdateShaderEffectConfig(pLib, pResource, pSourceFX, pResult);
            return pResult;
        }

        /// <summary>
        /// Fills an existing config in place. A missing resource or library is derived from the
        /// compiled effect, so callers may pass null for either.
        /// </summary>
        public static unsafe void UpdateShaderEffectConfig(VShaderEffectLib* pLib, VShaderEffectResource* pResource, VCompiledEffect* pSourceFX, ShaderEffectConfig pFX)
        {
            // With no source effect, the config is reset to the no-effect state, and its parameter
            // list is rebuilt so it matches the cleared names.
            if (pSourceFX == null)
            {
                pFX._libFilename = "";
                pFX._effectName = ShaderEffectConfig.NO_EFFECT;
                pFX.BuildParameterList();
                return;
            }

            // The resource falls back to the one referenced by the compiled effect. The library
            // then falls back to the one referenced by that resource, so this step must come
            // first.
            if (pResource == null)
                pResource = (VShaderEffectResource*)pSourceFX->pEffectResource;
            if (pResource == null)
            {
                // If no resource can be found, the config is left exactly as it was; only the
                // assert reports it.
                Debug.Assert(false, "passed effect resource should not be NULL");
                return;
            }
            if (pLib == null)
            {
                pLib = (VShaderEffectLib*)pResource->pShaderLib;
            }
            if (pLib == null)
            {
                // Same early return for the library: nothing in pFX is changed when neither the
                // caller nor the resource supplies one.
                Debug.Assert(false, "passed effect library should not be NULL");
                return;
            }

            // gather effect information
            pFX._libFilename = ConversionUtils.VStringToString(pLib->FileName);
            pFX._effectName = ConversionUtils.VStringToString(&pResource->Name);

            // The parameter list is built only after both names are set, and before the instance
            // string is parsed onto it below.
            pFX.BuildParameterList();

            // and the instance params
            FillShaderEffectInstanceParams(pFX, pSourceFX);
        }

        /// <summary>
        /// Returns false and leaves the config untouched when there is no compiled effect.
        /// Otherwise it parses the effect's instance parameter string into the config and returns
        /// true.
        /// </summary>
        public static unsafe bool FillShaderEffectInstanceParams(ShaderEffectConfig pDestConfig, VCompiledEffect* pSrcFX)
        {
            if (pSrcFX == null)
                return false;

            pDestConfig.ParseParameterString(VStringToString(&pSrcFX->sInstanceParams));
            return true;
        }

        /// <summary>
        /// Maps a shader parameter value type to the managed type used to edit it. Each type is
        /// looked up by full name through SerializationHelper.GetType.
        /// </summary>
        public static Type ConvertValueType(VValueType_e eType, VDisplayHintFlags_e hints)
        {
            // The RGBA color hint overrides the value type entirely. For example, VSP_VECTOR_4
            // with that hint yields Color4F rather than Vector4F, and so would any other type.
            if ((hints & VDisplayHintFlags_e.VDP_DISPHINT_COLOR_RGBA) != 0)
                return SerializationHelper.GetType("CSharpFramework.BaseTypes.Color4F");

            switch (eType)
            {
                case VValueType_e.VSP_BOOL:
                    return SerializationHelper.GetType("System.Boolean");
                case VValueType_e.VSP_INT:
                    return SerializationHelper.GetType("System.Int32");
                case VValueType_e.VSP_FLOAT:
                    return SerializationHelper.GetType("System.Single");
                case VValueType_e.VSP_VECTOR_2:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector2F");
                case VValueType_e.VSP_VECTOR_3:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector3F");
                case VValueType_e.VSP_VECTOR_4:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector4F");
                case VValueType_e.VSP_MATRIX_3:
                    return SerializationHelper.GetType("CSharpFramework.Math.Matrix3F");
                case VValueType_e.VSP_MATRIX_4:
                    return SerializationHelper.GetType("CSharpFramework.Math.Matrix4F");
                case VValueType_e.VSP_STRING:
                    return SerializationHelper.GetType("System.String");
                // Texture parameters are edited as strings; AddTypeSpecificAttributes attaches a
                // bitmap browse attribute to them.
                case VValueType_e.VSP_TEXTURE_2D:
                case VValueType_e.VSP_TEXTURE_CUBE:
                case VValueType_e.VSP_TEXTURE_3D:
                    return SerializationHelper.GetType("System.String");
                case VValueType_e.VSP_BOOL_2: // only editor types
                    return SerializationHelper.GetType("CSharpFramework.PropertyEditors.Bool2_e");
                case VValueType_e.VSP_BOOL_3: // only editor types
                    return SerializationHelper.GetType("CSharpFramework.PropertyEditors.Bool3_e"); ;
                case VValueType_e.VSP_BOOL_4: // only editor types
                    return SerializationHelper.GetType("CSharpFramework.PropertyEditors.Bool4_e"); ;
                case VValueType_e.VSP_INT_2:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector2I");
                case VValueType_e.VSP_INT_3:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector3I");
                case VValueType_e.VSP_INT_4:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector4I");
                case VValueType_e.VSP_UINT32:
                    return SerializationHelper.GetType("System.UInt32");
                case VValueType_e.VSP_TEXTURE_ARRAY:
                    return SerializationHelper.GetType("System.String");
                case VValueType_e.VSP_TEXTURE_ARRAY_2D:
                    return SerializationHelper.GetType("System.Boolean"); // special Mobile effect type
                // Unhandled types assert and return null, so callers must handle a null type.
                default:
                    Debug.Assert(false, "Unkown parameter type");
                    return null;
            }
        }

        /// <summary>
        /// Maps an engine variable type to a managed type. Unlike ConvertValueType, the color hint
        /// is consulted only for VULPTYPE_VECTOR_3F.
        /// </summary>
        public static Type ConvertType(VulpType_e eType, VDisplayHintFlags_e hints)
        {
            switch (eType)
            {
                case VulpType_e.VULPTYPE_SIGNED_INT32:
                    return SerializationHelper.GetType("System.Int32");
                case VulpType_e.VULPTYPE_UNSIGNED_INT32:
                    return SerializationHelper.GetType("System.UInt32");
                case VulpType_e.VULPTYPE_FLOAT32:
                    return SerializationHelper.GetType("System.Single");
                case VulpType_e.VULPTYPE_FLOAT64:
                    return SerializationHelper.GetType("System.Double");
                case VulpType_e.VULPTYPE_BOOL:
                    return SerializationHelper.GetType("System.Boolean");
                case VulpType_e.VULPTYPE_VECTOR_3I:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector3I");

                case VulpType_e.VULPTYPE_VECTOR_3F:
                    // With the RGBA hint, a three-float vector is edited as Color4F. A
                    // VULPTYPE_VECTOR_4F with the same hint still maps to Vector4F.
                    if ((hints & VDisplayHintFlags_e.VDP_DISPHINT_COLOR_RGBA) != 0)
                        return SerializationHelper.GetType("CSharpFramework.BaseTypes.Color4F");
                    else
                        return SerializationHelper.GetType("CSharpFramework.Math.Vector3F");
                case VulpType_e.VULPTYPE_VECTOR_3D:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector3D");

                case VulpType_e.VULPTYPE_STRING:
                case VulpType_e.VULPTYPE_SMART_PTR:
                case VulpType_e.VULPTYPE_STRING_DIR:
                case VulpType_e.VULPTYPE_FILENAME:
                    return SerializationHelper.GetType("System.String");
                case VulpType_e.VULPTYPE_EFFECT:
                    return SerializationHelper.GetType("CSharpFramework.Scene.ShaderEffectConfig");
                case VulpType_e.VULPTYPE_BITFLAGS:
                    return SerializationHelper.GetType("CSharpFramework.PropertyEditors.FlagsInt32_e");

                case VulpType_e.VULPTYPE_TEXTURE_BASE:
                case VulpType_e.VULPTYPE_TEXTURE_2D:
                case VulpType_e.VULPTYPE_TEXTURE_CUBE:
                case VulpType_e.VULPTYPE_TEXTURE_3D:
                case VulpType_e.VULPTYPE_TEXTURE_ARRAY:
                case VulpType_e.VULPTYPE_TEXTURE_2D_PROJECTED:
                case VulpType_e.VULPTYPE_TEXTURE_2D_ARRAY:
                    return SerializationHelper.GetType("System.String");
                case VulpType_e.VULPTYPE_VECTOR_4F:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector4F");
                case VulpType_e.VULPTYPE_VECTOR_2F:
                    return SerializationHelper.GetType("CSharpFramework.Math.Vector2F");
                case VulpType_e.VULPTYPE_MATRIX_4F:
                    return SerializationHelper.GetType("CSharpFramework.Math.Matrix4F");
                case VulpType_e.VULPTYPE_COLOR_RGBA_FLOAT:
                    return SerializationHelper.GetType("CSharpFramework.BaseTypes.Color4F");
                case VulpType_e.VULPTYPE_COLOR_RGBA_UCHAR:
                    return SerializationHelper.GetType("CSharpFramework.BaseTypes.Color4");
                case VulpType_e.VULPTYPE_SHAPE:
                    return SerializationHelper.GetType("CSharpFramework.BaseTypes.ShapeReference");
                case VulpType_e.VULPTYPE_ARRAY_SIZE_STR:
                case VulpType_e.VULPTYPE_ARRAY_STR:
                case VulpType_e.VULPTYPE_OBJECT_KEY:
                    return SerializationHelper.GetType("System.String");
                case VulpType_e.VULPTYPE_BYTE_BOOL:
                    return SerializationHelper.GetType("System.Boolean");
                // As in ConvertValueType, unknown types assert and yield null.
                default:
                    Debug.Assert(false, "Unkown parameter type");
                    return null;
            }
        }

        /// <summary>
        /// Texture types receive only a browse attribute and return at once, skipping both the
        /// object key attribute and editor hint parsing. Every other type goes through both.
        /// </summary>
        public static unsafe void AddTypeSpecificAttributes(VValueType_e eType, CSharpFramework.DynamicProperties.DynamicPropertyType pProp, VDisplayHintFlags_e hints, sbyte* szEditorHints)
        {
            switch (eType)
            {
                case VValueType_e.VSP_TEXTURE_2D:
                    pProp.AddBitmapBrowseAttribute("Texture | 2D");
                    return;
                case VValueType_e.VSP_TEXTURE_CUBE:
                    pProp.AddBitmapBrowseAttribute("Texture | Cubemap");
                    return;
                case VValueType_e.VSP_TEXTURE_3D:
                    pProp.AddBitmapBrowseAttribute("Texture | 3D");
                    return;
                case VValueType_e.VSP_TEXTURE_ARRAY:
                    pProp.AddBitmapBrowseAttribute("Animated Texture;Texture | Array");
                    return;
            }

            // Object key flags are gathered as an int so that further bits can be OR-ed together.
            // At present only the entity-key hint sets one, and the attribute is added only when
            // some bit is set.
            int iObjectKeyTypeFlags = 0;
            if ((hints & VDisplayHintFlags_e.VDP_DISPHINT_REFERENCED_BY_ENTITYKEY) != 0)
                iObjectKeyTypeFlags |= (int)IEngineManager.ObjectKeyType_e.EntityKey;
            if (iObjectKeyTypeFlags != 0)
            {
                pProp.AddSceneObjectKeyAttribute((IEngineManager.ObjectKeyType_e)iObjectKeyTypeFlags);
            }

            ParseEditorHintString(pProp, szEditorHints);
        }

        /// <summary>
        /// Returns false if either argument is null. Otherwise the property type's name is used as
        /// the variable name, and the value is converted to its engine string form before being
        /// handed to the string overload.
        /// </summary>
        public static unsafe bool SetObjectVariable(VisTypedEngineObject_cl* pObject, CSharpFramework.DynamicProperties.DynamicProperty pProperty)
        {
            if (pObject == null || pProperty == null)
                return false;
            return SetObjectVariable(pObject, pProperty.PropertyType.Name, SerializationHelper.GetEngineStringFromObject(pProperty.Value));
        }

        /// <summary>
        /// Applies every property in index order. The result of each individual set is ignored, so
        /// one failure does not stop the rest.
        /// </summary>
        public static unsafe void SetObjectVariables(VisTypedEngineObject_cl* pObject, CSharpFramework.DynamicProperties.DynamicPropertyCollection pProperties)
        {
            if (pObject == null || pProperties == null)
                return;

            for (int i = 0; i < pProperties.Properties.Count; i++)
            {
                CSharpFramework.DynamicProperties.DynamicProperty pProp = (CSharpFramework.DynamicProperties.DynamicProperty)pProperties.Properties[i];
                ConversionUtils.SetObjectVariable(pObject, pProp);
            }
        }

        /// <summary>
        /// Reconciles source trigger links with the entity's components. When bRemoveUnused is set,
        /// CustomTag is cleared and the existing source-trigger links are tagged before the
        /// components are visited.
        /// </summary>
        public static unsafe void MatchupTriggerSourceLinks(Shape3D pOwnerShape, LinkCollection pDestLinks, VObjectComponentCollection* pComponents, bool bRemoveUnused)
        {
            if (bRemoveUnused)
            {
                pDestLinks.CustomTag = false;
                pDestLinks.TagLinksOfType(typeof(LinkSourceTriggerComponent), true, true);
            }
            // components of entity
            int i;
            // Visits each top-level component and then its directly nested components. Components
            // nested below that single level are not visited.
            for (int iC = 0; iC < pComponents->Count(); iC++)
            {
                IVObjectComponent* pComp = pComponents->GetAt(iC);
                AddTriggerSourceLinks(pOwnerShape, pDestLinks, pComp, bRemoveUnused);

                // multi components
                int iSubCount = pComp->m_Components->Count();
                for (i = 0; i < iSubCount; i++)
                {
                    IVObjectComponent* pSubComp = pComp->m_Components->GetAt(i);
                    AddTriggerSourceLinks(pOwnerShape, pDestLinks, pSubComp, bRemoveUnused);
                }
            }
            // optionally remove non-existing ones
            if (bRemoveUnused)
            {
                pDestLinks.BreakOtherLinksForTagged();
                pDestLinks.RemoveTagged();
            }
        }

        /// <summary>
        /// Mirror of MatchupTriggerSourceLinks for target trigger links: the same tag, visit and
        /// sweep order, applied to LinkTargetTriggerComponent.
        /// </summary>
        public static unsafe void MatchupTriggerTargetLinks(Shape3D pOwnerShape, LinkCollection pDestLinks, VObjectComponentCollection* pComponents, bool bRemoveUnused)
        {
            if (bRemoveUnused)
            {
                pDestLinks.CustomTag = false;
                pDestLinks.TagLinksOfType(typeof(LinkTargetTriggerComponent), true, true);
            }
            // components of entity
            int i;
            // Walks the same two levels of components as the source version.
            for (int iC = 0; iC < pComponents->Count(); iC++)
            {
                IVObjectComponent* pComp = pComponents->GetAt(iC);
                AddTriggerTargetLinks(pOwnerShape, pDestLinks, pComp, bRemoveUnused);

                // multi components
                int iSubCount = pComp->m_Components->Count();
                for (i = 0; i < iSubCount; i++)
                {
                    IVObjectComponent* pSubComp = pComp->m_Components->GetAt(i);
                    AddTriggerTargetLinks(pOwnerShape, pDestLinks, pSubComp, bRemoveUnused);
                }
            }
            // optionally remove non-existing ones
            if (bRemoveUnused)
            {
                pDestLinks.BreakOtherLinksForTagged();
                pDestLinks.RemoveTagged();
            }
        }

        /// <summary>
        /// Copies the four native channel curves into the managed color curves, point by point,
        /// leaving p unchanged when q is null. The 0..1 range makes the Y mapping an identity: the
        /// factor is 1 and the offset is 0.
        /// </summary>
        public static unsafe void VColorCurveToColorCurves(CurveDefinition p, VColorCurve* q)
        {
            if (q != null)
            {
                // Each native point index i is passed as a float to SetCurvePoint, and the
                // CurvePoint it returns is filled from native point i.
                for (int i = 0; i < q->m_RedCurve.m_Points.GetLength(); i++)
                {
                    VCurvePoint2DToCurvePoint(p.Curves.ColorCurveR.SetCurvePoint((float)i),
                        q->m_RedCurve.m_Points.GetAt(i), 0.0f, 1.0f);
                }
                for (int i = 0; i < q->m_GreenCurve.m_Points.GetLength(); i++)
                {
                    VCurvePoint2DToCurvePoint(p.Curves.ColorCurveG.SetCurvePoint((float)i),
                        q->m_GreenCurve.m_Points.GetAt(i), 0.0f, 1.0f);
                }
                for (int i = 0; i < q->m_BlueCurve.m_Points.GetLength(); i++)
                {
                    VCurvePoint2DToCurvePoint(p.Curves.ColorCurveB.SetCurvePoint((float)i),
                        q->m_BlueCurve.m_Points.GetAt(i), 0.0f, 1.0f);
                }
                for (int i = 0; i < q->m_AlphaCurve.m_Points.GetLength(); i++)
                {
                    VCurvePoint2DToCurvePoint(p.Curves.ColorCurveA.SetCurvePoint((float)i),
                        q->m_AlphaCurve.m_Points.GetAt(i), 0.0f, 1.0f);
                }
            }
        }

        /// <summary>
        /// Converts a normalized managed point to native values. Position Y is mapped from 0..1
        /// onto fYMin..fYMax, while tangent Y values are only scaled, since they carry no offset.
        /// For example, min 2 and max 6 give ff = 4, so Y 0.5 becomes 4 and a tangent Y of 0.25
        /// becomes 1. X values are copied unchanged.
        /// </summary>
        public static unsafe void CurvePointToVCurvePoint2D(CurvePoint p, VCurvePoint2D* q, float fYMin, float fYMax)
        {
            float ff = fYMax - fYMin;
            q->m_Position.x = p.Position.X;
            q->m_Position.y = p.Position.Y * ff + fYMin;
            q->m_TangentIn.x = p.TangentIn.X;
            q->m_TangentIn.y = p.TangentIn.Y * ff;
            q->m_TangentOut.x = p.TangentOut.X;
            q->m_TangentOut.y = p.TangentOut.Y * ff;
        }

        /// <summary>
        /// Inverse of CurvePointToVCurvePoint2D. With min 2 and max 6, ff = 0.25, so a native Y of
        /// 4 becomes (4 - 2) * 0.25 = 0.5. Equal bounds make ff infinite, since float division by
        /// zero does not throw.
        /// </summary>
        public static unsafe void VCurvePoint2DToCurvePoint(CurvePoint p, VCurvePoint2D* q, float fYMin, float fYMax)
        {
            float ff = 1.0f / (float)(fYMax - fYMin);
            p.Position.X = q->m_Position.x;
            p.Position.Y = (q->m_Position.y - fYMin) * ff;
            p.TangentIn.X = q->m_TangentIn.x;
            p.TangentIn.Y = q->m_TangentIn.y * ff;
            p.TangentOut.X = q->m_TangentOut.x;
            p.TangentOut.Y = q->m_TangentOut.y * ff;
        }

    }
}
