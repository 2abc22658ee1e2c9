using System;
using System.Runtime.InteropServices;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
    public partial class ConversionUtils
    {
        /// <summary>
        /// The text of an engine string; an empty string for a null or empty one.
        /// </summary>
        public static unsafe string VStringToString(sbyte* szString)
        {
            if (szString == null)
                return "";
            return new string(szString);
        }

        public static unsafe string VStringToString(VString* pString)
        {
            if (pString == null)
                return "";
            return VStringToString(pString->m_pString);
        }

        public static unsafe string VStringToString(VString str)
        {
            return VStringToString(str.m_pString);
        }

        /// <summary>
        /// Compiles the effect that the config names, with its parameters, from pLib or else from the
        /// library the config names. Null for no effect or when the library does not load.
        /// </summary>
        public static unsafe VCompiledEffect* GetShaderEffect(ShaderEffectConfig pFXConfig, int iFlags, VShaderEffectLib* pLib)
        {
            if (pFXConfig == null || string.IsNullOrEmpty(pFXConfig._effectName) || pFXConfig._effectName == ShaderEffectConfig.NO_EFFECT)
                return null;

            IntPtr szLib = Marshal.StringToHGlobalAnsi(pFXConfig._libFilename);
            IntPtr szEffect = Marshal.StringToHGlobalAnsi(pFXConfig._effectName);
            IntPtr szParams = Marshal.StringToHGlobalAnsi(pFXConfig.ParameterString);
            try
            {
                if (pLib == null)
                    pLib = VShaderEffectLib_LoadShaderLibrary((sbyte*)szLib);
                if (pLib == null)
                    return null;
                return VShaderEffectLib_CreateEffect(pLib, (sbyte*)szEffect, (sbyte*)szParams, iFlags);
            }
            finally
            {
                Marshal.FreeHGlobal(szLib);
                Marshal.FreeHGlobal(szEffect);
                Marshal.FreeHGlobal(szParams);
            }
        }

        /// <summary>
        /// Sets the variable of the engine object from its string form; false if the object has no
        /// such variable or does not take the value.
        /// </summary>
        public static unsafe bool SetObjectVariable(VisTypedEngineObject_cl* pObject, string szName, string szValue)
        {
            IntPtr pName = Marshal.StringToHGlobalAnsi(szName);
            IntPtr pValue = Marshal.StringToHGlobalAnsi(szValue);
            try
            {
                return VisTypedEngineObject_cl_SetVariable(pObject, (sbyte*)pName, (sbyte*)pValue);
            }
            finally
            {
                Marshal.FreeHGlobal(pName);
                Marshal.FreeHGlobal(pValue);
            }
        }

        /// <summary>
        /// The editor hints are separated by semicolons ("Clamp(0,1);Slider"); each one is added to the
        /// property as it is, without the surrounding blanks.
        /// </summary>
        public static unsafe void ParseEditorHintString(DynamicPropertyType pProp, sbyte* szEditorHints)
        {
            if (szEditorHints == null)
                return;
            foreach (string hint in VStringToString(szEditorHints).Split(';'))
            {
                if (hint.Trim().Length > 0)
                    pProp.AddEditorHint(hint.Trim());
            }
        }

        /// <summary>
        /// For a trigger source component: keeps the existing link of the same component ID (its tag
        /// is cleared so that it is not removed), else adds a new link named after the component.
        /// </summary>
        public static unsafe void AddTriggerSourceLinks(Shape3D pOwnerShape, LinkCollection pDestLinks, IVObjectComponent* pComp, bool bRemoveUnused)
        {
            if (pComp == null || !IVObjectComponent_IsTriggerSource(pComp))
                return;
            string id = IVObjectComponent_GetComponentID(pComp).ToString();
            ShapeLink pLink = FindLink(pDestLinks, typeof(LinkSourceTriggerComponent), id);
            if (pLink != null)
                pLink.CustomTag = false;
            else
                pDestLinks.Add(new LinkSourceTriggerComponent(pOwnerShape, VStringToString(IVObjectComponent_GetComponentName(pComp)), id));
        }

        /// <summary>
        /// Same as AddTriggerSourceLinks for a trigger target component.
        /// </summary>
        public static unsafe void AddTriggerTargetLinks(Shape3D pOwnerShape, LinkCollection pDestLinks, IVObjectComponent* pComp, bool bRemoveUnused)
        {
            if (pComp == null || !IVObjectComponent_IsTriggerTarget(pComp))
                return;
            string id = IVObjectComponent_GetComponentID(pComp).ToString();
            ShapeLink pLink = FindLink(pDestLinks, typeof(LinkTargetTriggerComponent), id);
            if (pLink != null)
                pLink.CustomTag = false;
            else
                pDestLinks.Add(new LinkTargetTriggerComponent(pOwnerShape, VStringToString(IVObjectComponent_GetComponentName(pComp)), id));
        }

        private static ShapeLink FindLink(LinkCollection pLinks, Type linkType, string primaryStringId)
        {
            foreach (ShapeLink pLink in pLinks)
            {
                if (pLink.GetType() == linkType && pLink.PrimaryStringId == primaryStringId)
                    return pLink;
            }
            return null;
        }

        /// <summary>
        /// Lets the engine object finish its set-up as after loading it from a file.
        /// </summary>
        public static unsafe void CallOnDeserializationFunction(VisTypedEngineObject_cl* pObject)
        {
            if (pObject != null)
                VisTypedEngineObject_cl_OnDeserializationCallback(pObject);
        }

        /// <summary>
        /// False with the engine's reason in sError when the component cannot be attached.
        /// </summary>
        public static unsafe bool CanAttachComponent(VisTypedEngineObject_cl* pObject, ShapeComponent component, ref string sError)
        {
            if (pObject == null)
            {
                sError = "The shape has no engine instance";
                return false;
            }
            VString error = new VString();
            if (VisTypedEngineObject_cl_CanAddComponent(pObject, (IVObjectComponent*)component.NativePtr.ToPointer(), &error))
                return true;
            sError = VStringToString(error);
            return false;
        }

        /// <summary>
        /// Creates the native component of its class when it has none yet and adds it to the object.
        /// </summary>
        public static unsafe void OnAttachComponent(VisTypedEngineObject_cl* pObject, ShapeComponent component)
        {
            if (pObject == null)
                return;
            if (component.NativePtr == IntPtr.Zero)
            {
                IntPtr szClass = Marshal.StringToHGlobalAnsi(component.ComponentClass);
                component.NativePtr = new IntPtr(IVObjectComponent_CreateComponent((sbyte*)szClass));
                Marshal.FreeHGlobal(szClass);
            }
            if (component.NativePtr != IntPtr.Zero)
                VisTypedEngineObject_cl_AddComponent(pObject, (IVObjectComponent*)component.NativePtr.ToPointer());
        }

        public static unsafe void OnRemoveComponent(VisTypedEngineObject_cl* pObject, ShapeComponent component)
        {
            if (pObject == null || component.NativePtr == IntPtr.Zero)
                return;
            VisTypedEngineObject_cl_RemoveComponent(pObject, (IVObjectComponent*)component.NativePtr.ToPointer());
        }

        /// <summary>
        /// Tells the engine object that a property is about to take the new value.
        /// </summary>
        public static unsafe void SendValueChangingMessage(VisTypedEngineObject_cl* pObject, string propertyName, string newValue)
        {
            if (pObject == null)
                return;
            IntPtr pName = Marshal.StringToHGlobalAnsi(propertyName);
            IntPtr pValue = Marshal.StringToHGlobalAnsi(newValue);
            VisTypedEngineObject_cl_SendValueChangingMessage(pObject, (sbyte*)pName, (sbyte*)pValue);
            Marshal.FreeHGlobal(pName);
            Marshal.FreeHGlobal(pValue);
        }
    }
}
