/*
 * Calls a static method on a Java class from Unity. It logs the call and catches any exception, so
 * a failing native call only leaves a log line.
 */
using UnityEngine;
using System;

namespace TorsaVo
{
    public class ZSDKAndroid
    {
        public const string SDK_JAVA_CLASS = "cn.alvara.sdkframe.";

        public static void ExecuteStatic(string className, string funcName, params object[] obj)
        {
            string param = string.Empty;
            // Only the first argument is logged, but all arguments are still passed to CallStatic.
            if (obj.Length > 0)
            {
                param = obj[0].ToString();
            }
            Debug.LogError("Unity 调用了 " + funcName + "接口" + param);
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS + className))
                {
                    if (jc != null)
                    {
                        jc.CallStatic(funcName, obj);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Unity Call Android: " + e.Message);
                return;
            }
        }
    }
}
