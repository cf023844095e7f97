// Stand-in for PlayMaker (visual state machines): FSM variables (FsmString, FsmInt, FsmFloat, FsmBool, FsmVector2, FsmVector3, FsmGameObject) and FsmVariables.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>A variable an action reads or writes; named ones are shared through the FSM's FsmVariables.</summary>
    public abstract class NamedVariable
    {
        protected NamedVariable()
        {
            Name = string.Empty;
        }

        protected NamedVariable(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; set; }
    }

    public class FsmString : NamedVariable
    {
        public string Value { get; set; }

        public static implicit operator FsmString(string value)
        {
            return new FsmString { Value = value };
        }
    }

    public class FsmInt : NamedVariable
    {
        public int Value { get; set; }
    }

    public class FsmFloat : NamedVariable
    {
        public float Value { get; set; }
    }

    public class FsmBool : NamedVariable
    {
        public bool Value { get; set; }
    }

    public class FsmVector2 : NamedVariable
    {
        public Vector2 Value { get; set; }
    }

    public class FsmVector3 : NamedVariable
    {
        public Vector3 Value { get; set; }
    }

    public class FsmGameObject : NamedVariable
    {
        public FsmGameObject(string name) : base(name) { }

        public GameObject Value { get; set; }
    }

    /// <summary>The named variables of one FSM. An action shares one by holding the same instance.</summary>
    public class FsmVariables
    {
        private readonly List<NamedVariable> _variables = new List<NamedVariable>();

        /// <summary>Adds (or replaces, by name) a named variable; returns it.</summary>
        public T Add<T>(T variable) where T : NamedVariable
        {
            _variables.RemoveAll(v => v.Name == variable.Name && v.GetType() == variable.GetType());
            _variables.Add(variable);
            return variable;
        }

        public FsmGameObject GetFsmGameObject(string name) { return Find<FsmGameObject>(name); }

        private T Find<T>(string name) where T : NamedVariable
        {
            foreach (NamedVariable variable in _variables)
            {
                var typed = variable as T;
                if (typed != null && typed.Name == name)
                    return typed;
            }
            return null;
        }
    }
}
