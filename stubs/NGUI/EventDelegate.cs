// Stand-in for the NGUI UI kit's EventDelegate: a callback kept in the widgets' event lists
// (UIButton.onClick, UIToggle.onChange, UITweener.onFinished...), given as a delegate or as a
// target component and the name of one of its methods, with the values of its parameters if it has
// any (each an object given in the editor, or a plain value such as an enum's name; a parameter
// given none gets its default).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>A value handed to the method: the object given, else the plain value.</summary>
    [System.Serializable]
    public class Parameter
    {
        public Object obj;
        public string value;
    }

    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    [SerializeField] private Parameter[] mParameters;
    private Callback mCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return mTarget; }
        set { mTarget = value; mCallback = null; }
    }

    public string methodName
    {
        get { return mMethodName; }
        set { mMethodName = value; mCallback = null; }
    }

    /// <summary>Runs the callback; false when there is nothing to run.</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        object[] args = System.Array.ConvertAll(mParameters ?? new Parameter[0], p => p.obj != null ? (object)p.obj : p.value);
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo method = System.Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                m => m.Name == mMethodName && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                ParameterInfo[] types = method.GetParameters();
                for (int k = 0; k < args.Length; k++)
                    if (args[k] is string && types[k].ParameterType.IsEnum) args[k] = System.Enum.Parse(types[k].ParameterType, (string)args[k]);
                Invoke(method, args.Length == 0 ? null : args);
                return true;
            }
        }
        // A method with parameters that no values are given for gets each parameter's default.
        MethodInfo withParameters = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (withParameters == null) return false;
        ParameterInfo[] parameters = withParameters.GetParameters();
        object[] defaults = new object[parameters.Length];
        for (int k = 0; k < defaults.Length; k++)
            defaults[k] = parameters[k].ParameterType.IsValueType ? System.Activator.CreateInstance(parameters[k].ParameterType) : null;
        Invoke(withParameters, defaults);
        return true;
    }

    /// <summary>Calls the method; an exception it throws comes through as itself, as from a direct call.</summary>
    private void Invoke(MethodInfo method, object[] args)
    {
        try
        {
            method.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    /// <summary>Runs every delegate of the list, in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A copy: a callback may change the list it was called from.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }
}
