using System;
using System.Text.Json.Serialization;

namespace Jalrano
{
    /// <summary>
    /// 返回值状态码类型
    /// </summary>
    public enum CodeStatus
    {
        /// <summary>
        /// 正常情况
        /// </summary>
        OK = 1,

        /// <summary>
        /// 上报异常情况
        /// </summary>
        Error = 2,

        /// <summary>
        /// 系统异常
        /// </summary>
        Exception = 3
    }
}
