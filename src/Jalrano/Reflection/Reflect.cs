using System;
using System.Reflection;
using System.Runtime.Loader;

namespace Jalrano.Reflection
{
    internal static class Reflect
    {
        /// <summary>
        /// 获取入口程序集
        /// </summary>
        internal static Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly();
        }
        /// <summary>
        /// 根据程序集名称获取程序集
        /// </summary>
        /// <param name="assemblyName">程序集名称</param>
        /// <returns>Assembly</returns>
        internal static Assembly GetAssembly(string assemblyName)
        {
            // Loads into the default context. An unresolvable name throws FileNotFoundException
            // rather than returning null.
            return AssemblyLoadContext.Default.LoadFromAssemblyName(new AssemblyName(assemblyName));
        }

        /// <summary>
        /// 加载本地程序集
        /// </summary>
        /// <param name="path">程序集路径</param>
        internal static Assembly? LoadAssembly(string path)
        {
            // Returns null instead of throwing when the file is absent.
            if (!File.Exists(path))
            {
                return null;
            }
            // LoadFrom resolves dependencies from the file's folder and returns the loaded
            // assembly when the same identity is already loaded.
            return Assembly.LoadFrom(path);
        }

        /// <summary>
        /// 加载程序集-数据流模式
        /// </summary>
        /// <param name="assembly">程序集数据流</param>
        internal static Assembly LoadAssembly(MemoryStream assembly)
        {
            // Each call loads a new, separate copy of the bytes. Types from two loads are not
            // equal, even for the same stream.
            return Assembly.Load(assembly.ToArray());
        }

        /// <summary>
        /// 根据程序集名称及类型全名返回该类型实例
        /// </summary>
        /// <param name="assemblyName">程序集名称</param>
        /// <param name="typeFullName">类型全名</param>
        /// <returns>Type</returns>
        internal static Type? GetType(string assemblyName, string typeFullName)
        {
            // Returns null when the type is missing, but throws when the assembly cannot be
            // loaded.
            return GetAssembly(assemblyName).GetType(typeFullName);
        }
        /// <summary>
        /// 根据程序集名称及类型全名返回该类型实例
        /// </summary>
        /// <param name="assembly">程序集</param>
        /// <param name="typeFullName">类型全名</param>
        /// <returns></returns>
        internal static Type? GetType(Assembly assembly, string typeFullName)
        {
            return assembly.GetType(typeFullName);
        }
        /// <summary>
        /// 根据程序集名称及类型全名返回该类型实例
        /// </summary>
        /// <param name="assembly">程序集数据流</param>
        /// <param name="typeFullName">类型全名</param>
        /// <returns></returns>
        internal static Type? GetType(MemoryStream assembly, string typeFullName)
        {
            // The null-forgiving operator does not stop a null result when the type is absent.
            return LoadAssembly(assembly).GetType(typeFullName)!;
        }

        /// <summary>
        /// 获取程序集名称
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.GetName().Name!;
        }

        /// <summary>
        /// 获取程序集名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static string GetAssemblyName(Type type)
        {
            return GetAssemblyName(type.GetTypeInfo());
        }

        /// <summary>
        /// 获取程序集名称
        /// </summary>
        /// <param name="typeInfo"></param>
        /// <returns></returns>
        internal static string GetAssemblyName(TypeInfo typeInfo)
        {
            return GetAssemblyName(typeInfo.Assembly);
        }
    }
}
