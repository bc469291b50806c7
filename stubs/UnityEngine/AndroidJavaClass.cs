// Stand-in for UnityEngine.AndroidJavaClass (Unity itself cannot run here): the "Java" class is the
// C# class of the same full name in the loaded assemblies (the SDK stand-in is com.sdk.API), and
// CallStatic calls its public static method of that name whose parameters fit the arguments.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		private Type _class;
		private string _className;

		public AndroidJavaClass(string className)
		{
			_className = className;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				_class = a.GetType(className);
				if (_class != null)
					return;
			}
			Debug.Log("AndroidJavaClass: class " + className + " not found");
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Call(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object result = Call(methodName, args);
			return result is ReturnType ? (ReturnType)result : default(ReturnType);
		}

		object Call(string methodName, object[] args)
		{
			if (_class == null)
				return null;
			foreach (MethodInfo m in _class.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name == methodName && Fits(m.GetParameters(), args))
					return m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			Debug.Log("AndroidJavaClass: no method " + methodName + " with these arguments in " + _className);
			return null;
		}

		static bool Fits(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
				return false;
			for (int i = 0; i < args.Length; i++)
			{
				Type t = parameters[i].ParameterType;
				if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
					return false;
			}
			return true;
		}
	}
}
