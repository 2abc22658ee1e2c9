// Stand-in for the native engine: the engine's native libraries that DllImport declarations name, for Mono.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

/// <summary>
/// The engine's libraries are not on this machine. Once registered, Mono's library loader opens a
/// library it can't find and that a loaded NativeLibraryStandIn class names as that class: each
/// DllImport declaration of the enclosing class then calls the stand-in method of its name.
/// Mono binds a DllImport when it compiles the first caller, so this is registered before the
/// plug-ins load.
/// </summary>
public static class NativeLibraryStandIn
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr LoadFunc(IntPtr name, int flags, IntPtr error, IntPtr userData);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate IntPtr SymbolFunc(IntPtr handle, IntPtr name, IntPtr error, IntPtr userData);

    [DllImport("__Internal")]
    static extern IntPtr mono_dl_fallback_register(LoadFunc load, SymbolFunc symbol, IntPtr close, IntPtr userData);

    [DllImport("__Internal")]
    static extern void mono_dl_fallback_unregister(IntPtr handler);

    static readonly List<string> s_libraries = new List<string>();
    static readonly Dictionary<string, IntPtr> s_entryPoints = new Dictionary<string, IntPtr>();
    /// <summary>The delegates native code calls; kept from the garbage collector.</summary>
    static readonly List<Delegate> s_delegates = new List<Delegate>();
    static ModuleBuilder s_delegateTypes;

    static bool s_bRegistered;

    /// <summary>Looks for stand-in classes in the loaded assemblies and in each assembly loaded later.</summary>
    public static void Register()
    {
        if (s_bRegistered)
            return;
        s_bRegistered = true;
        AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => Scan(e.LoadedAssembly);
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            Scan(assembly);
    }

    /// <summary>Joins Mono's library loader when the first stand-in class is found.</summary>
    static void RegisterWithLoader()
    {
        s_delegateTypes = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("NativeLibraryStandIn"), AssemblyBuilderAccess.Run).DefineDynamicModule("NativeLibraryStandIn");
        LoadFunc load = Load;
        SymbolFunc symbol = Symbol;
        s_delegates.Add(load);
        s_delegates.Add(symbol);
        IntPtr handler = mono_dl_fallback_register(load, symbol, IntPtr.Zero, IntPtr.Zero);
        // the runtime may look for libraries after an unloaded domain's managed code is gone; not on
        // ProcessExit: Mono's unregister frees the first entry of its list but keeps pointing at it,
        // and the finalizers that run after ProcessExit look for libraries through that list
        EventHandler unregister = (sender, e) => mono_dl_fallback_unregister(handler);
        AppDomain.CurrentDomain.DomainUnload += unregister;
    }

    /// <summary>The handle of a stand-in library is its index + 1; 0 for any other library.</summary>
    static IntPtr Load(IntPtr name, int flags, IntPtr error, IntPtr userData)
    {
        string file = Path.GetFileNameWithoutExtension(Marshal.PtrToStringAnsi(name));
        return (IntPtr)(s_libraries.FindIndex(library => file == library || file == "lib" + library) + 1);
    }

    static IntPtr Symbol(IntPtr handle, IntPtr name, IntPtr error, IntPtr userData)
    {
        IntPtr function;
        s_entryPoints.TryGetValue(s_libraries[(int)handle - 1] + ":" + Marshal.PtrToStringAnsi(name), out function);
        return function;
    }

    static void Scan(Assembly assembly)
    {
        // only the stand-in and the assemblies built on it hold stand-in classes
        string engine = typeof(NativeLibraryStandIn).Assembly.GetName().Name;
        if (assembly.IsDynamic || Array.TrueForAll(assembly.GetReferencedAssemblies(), a => a.Name != engine))
            return;
        Type[] types;
        try
        {
            types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            types = e.Types;
        }
        foreach (Type standIn in types)
        {
            NativeLibraryStandInAttribute attribute = standIn == null ? null : (NativeLibraryStandInAttribute)Attribute.GetCustomAttribute(standIn, typeof(NativeLibraryStandInAttribute));
            if (attribute == null)
                continue;
            if (s_delegateTypes == null)
                RegisterWithLoader();
            s_libraries.AddRange(attribute.Libraries);
            foreach (MethodInfo import in standIn.DeclaringType.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                DllImportAttribute dllImport = (DllImportAttribute)Attribute.GetCustomAttribute(import, typeof(DllImportAttribute));
                if (dllImport == null || Array.IndexOf(attribute.Libraries, dllImport.Value) < 0)
                    continue;
                Type[] parameters = Array.ConvertAll(import.GetParameters(), p => p.ParameterType);
                MethodInfo function = standIn.GetMethod(import.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
                if (function == null)
                    continue;
                Delegate d = Delegate.CreateDelegate(DelegateType(import, parameters), function);
                s_delegates.Add(d);
                s_entryPoints[dllImport.Value + ":" + (dllImport.EntryPoint ?? import.Name)] = Marshal.GetFunctionPointerForDelegate(d);
            }
        }
    }

    /// <summary>A delegate type of the declaration's signature (a one-byte bool return stays one byte).</summary>
    static Type DelegateType(MethodInfo import, Type[] parameters)
    {
        TypeBuilder type = s_delegateTypes.DefineType(import.DeclaringType.FullName + "." + import.Name + s_delegates.Count, TypeAttributes.Public | TypeAttributes.Sealed, typeof(MulticastDelegate));
        type.SetCustomAttribute(new CustomAttributeBuilder(typeof(UnmanagedFunctionPointerAttribute).GetConstructor(new[] { typeof(CallingConvention) }), new object[] { CallingConvention.Cdecl }));
        type.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, CallingConventions.Standard, new[] { typeof(object), typeof(IntPtr) }).SetImplementationFlags(MethodImplAttributes.Runtime);
        MethodBuilder invoke = type.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Virtual, import.ReturnType, parameters);
        invoke.SetImplementationFlags(MethodImplAttributes.Runtime);
        if (import.ReturnType == typeof(bool))
            invoke.DefineParameter(0, ParameterAttributes.HasFieldMarshal, null).SetCustomAttribute(new CustomAttributeBuilder(typeof(MarshalAsAttribute).GetConstructor(new[] { typeof(UnmanagedType) }), new object[] { UnmanagedType.U1 }));
        return type.CreateType();
    }
}
