/*
 * Declares a marker attribute with no data that can be placed on classes, methods and interfaces.
 */
using System;

namespace Jalrano.DynamicController.Attributes
{
    /// <summary>
    /// 过滤掉不需要生成动态API的Class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Interface)]
    public class NonDynamicAttribute : Attribute
    {
        public NonDynamicAttribute()
        {

        }
    }
}
