/*
 * Declares the recognition status and error code values the engine reports, and a helper that
 * copies a zero-terminated byte string from unmanaged memory into a .NET string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace iFlyDotNet
{
    /*识别结果的状态*/
    public enum RecogStatus
    {
        ISR_REC_NULL = -1,//为空
        ISR_REC_STATUS_SUCCESS = 0,//有识别结果
        ISR_REC_STATUS_SPEECH_COMPLETE = 5,//识别完成
    }
    /*引擎返回的错误码*/
    public enum ErrorCode
    {
        MSP_SUCCESS = 0,
    }

    /// <summary>
    /// 语音合成类（本项目只用到其中的字符串转换）
    /// </summary>
    public class iFlyTTS
    {
        /// <summary>
        /// 把引擎返回的以0结尾的字符串指针转成字符串
        /// </summary>
        public static string Ptr2Str(IntPtr p)
        {
            if (p == IntPtr.Zero)
                return null;
            List<byte> lb = new List<byte>();
            // Stops at the first zero byte, which is left out, so a pointer to a lone zero gives
            // an empty string.
            for (int i = 0; Marshal.ReadByte(p, i) != 0; i++)
                lb.Add(Marshal.ReadByte(p, i));
            return Encoding.Default.GetString(lb.ToArray());
        }
    }
}
