// Plain stand-in for the Unity engine: events and assertions.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 parArg0);
    public delegate void UnityAction<T0, T1>(T0 parArg0, T1 parArg1);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> Listeners = new List<UnityAction>();
        public void AddListener(UnityAction parCall) => Listeners.Add(parCall);
        public void Invoke() { foreach (UnityAction call in Listeners.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> parCall) => Listeners.Add(parCall);
        public void Invoke(T0 parArg0) { foreach (UnityAction<T0> call in Listeners.ToArray()) call(parArg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> Listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> parCall) => Listeners.Add(parCall);
        public void Invoke(T0 parArg0, T1 parArg1) { foreach (UnityAction<T0, T1> call in Listeners.ToArray()) call(parArg0, parArg1); }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string parMessage) : base(parMessage) { }
    }

    /// <summary>
    /// These always throw on failure; in Unity a failed assertion logs an error by default.
    /// </summary>
    public static class Assert
    {
        public static void IsTrue(bool parCondition)
        {
            if (!parCondition)
                throw new AssertionException("Assertion failed: value was false, expected true.");
        }

        public static void IsFalse(bool parCondition)
        {
            if (parCondition)
                throw new AssertionException("Assertion failed: value was true, expected false.");
        }

        public static void IsNull(object parValue)
        {
            if (parValue != null)
                throw new AssertionException("Assertion failed: value was not null, expected null.");
        }

        public static void IsNotNull(object parValue)
        {
            if (parValue == null)
                throw new AssertionException("Assertion failed: value was null, expected not null.");
        }
    }
}
