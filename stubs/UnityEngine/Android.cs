// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): "currentActivity"
// is the host stand-in, and each call is forwarded to its method of the same name.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object target;

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            MethodInfo method = target == null ? null : target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method == null ? default(ReturnType) : (ReturnType)method.Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName) where FieldType : AndroidJavaObject, new()
        {
            FieldType field = new FieldType();
            if (fieldName == "currentActivity")
            {
                field.target = HostActivity.INSTANCE;
            }
            return field;
        }
    }
}
