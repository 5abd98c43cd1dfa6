// Stand-in for NodeCanvas's task framework: not the framework, no graphs or blackboards. ExecuteAction and
// CheckCondition are the engine's part: they run a task on an agent the way a graph's node would.
using System;
using System.Linq;
using System.Reflection;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure,
        Success,
        Running
    }

    public abstract class BBParameter
    {
        public abstract bool isNull { get; }
    }

    public class BBParameter<T> : BBParameter
    {
        public T value;

        public override bool isNull { get { return value == null || value.Equals(null); } }

        public static implicit operator BBParameter<T>(T value) { return new BBParameter<T> { value = value }; }
        public override string ToString() { return string.Format("{0}", value); }
    }

    public abstract class ActionTask : Task
    {
        Status status;

        protected float elapsedTime { get; private set; }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected void EndAction() { EndAction(true); }
        protected void EndAction(bool success) { status = success ? Status.Success : Status.Failure; }

        /// <summary>One frame of the node: executes the action, or updates it while it is Running.</summary>
        public Status ExecuteAction(GameObject agent)
        {
            if (!Init(agent)) return Status.Failure;
            if (status == Status.Running)
            {
                elapsedTime += Time.deltaTime;
                OnUpdate();
                return status;
            }
            status = Status.Running;
            elapsedTime = 0f;
            OnExecute();
            return status;
        }
    }

    public abstract class ActionTask<T> : ActionTask where T : Component
    {
        protected T agent { get; private set; }

        internal override void SetAgent(GameObject agent) { this.agent = agent.GetComponent<T>(); }
    }

    public abstract class ConditionTask : Task
    {
        protected virtual bool OnCheck() { return true; }

        public bool CheckCondition(GameObject agent) { return Init(agent) && OnCheck(); }
    }
}

namespace NodeCanvas.Framework.Internal
{
    /// <summary>What actions and conditions share: their parameters, info text and one initialisation.</summary>
    public abstract class Task
    {
        bool initialized;
        string error;

        /// <summary>Parameters left unset are made empty, as loading a graph would.</summary>
        protected Task()
        {
            foreach (var field in Fields())
                if (field.GetValue(this) == null && typeof(BBParameter).IsAssignableFrom(field.FieldType))
                    field.SetValue(this, Activator.CreateInstance(field.FieldType));
        }

        protected virtual string info { get { return GetType().Name; } }

        protected virtual string OnInit() { return null; }
        internal virtual void SetAgent(GameObject agent) { }

        /// <summary>Initialises once; a required parameter left empty, or OnInit's message, fails the task.</summary>
        protected bool Init(GameObject agent)
        {
            if (!initialized)
            {
                initialized = true;
                SetAgent(agent);
                var missing = Fields().FirstOrDefault(f => f.IsDefined(typeof(RequiredFieldAttribute)) && ((BBParameter)f.GetValue(this)).isNull);
                error = missing != null ? missing.Name + " is required" : OnInit();
                if (error != null) Debug.Log(GetType().Name + ": " + error);
            }
            return error == null;
        }

        FieldInfo[] Fields() { return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public); }
    }
}
