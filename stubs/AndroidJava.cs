// Stand-in for the app's Java plug-in (com.unity.util.*) reached through Unity's AndroidJavaClass; there
// is no Android here. The Huawei verification always refuses (0): nothing makes it pass. Pending Huawei
// orders come only from what a test's own call puts into pendingOrders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        public static readonly Queue<string> pendingOrders = new Queue<string>();
        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public T CallStatic<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "com.unity.util.AndroidUtil.HuaWai": return (T)(object)0;
                case "com.unity.util.HuaweiDetailed.HuaWaiMsg": return (T)(object)(pendingOrders.Count > 0 ? pendingOrders.Dequeue() : "");
            }
            throw new MissingMethodException(className, methodName);
        }

        public void Dispose() { }
    }
}
