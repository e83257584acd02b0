// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		readonly GameObject m_go;
		protected Component() { m_go = Engine.creating; }

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool CompareTag(string tag) { return m_go.tag == tag; }

		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return m_go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_go.GetComponentsInChildren<T>(includeInactive); }

		public Animation animation { get { return m_go.animation; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public Collider collider { get { return m_go.collider; } }
		public Camera camera { get { return m_go.camera; } }
		public ParticleEmitter particleEmitter { get { return m_go.particleEmitter; } }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
		/// <summary>
		/// Only the three-argument forms of BroadcastMessage and SendMessageUpwards are here, while
		/// Unity's Component also has overloads taking just a name, or a name and a value.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_go.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; if (this is MonoBehaviour) Engine.RefreshOne((MonoBehaviour)this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public bool useGUILayout { get; set; } = true;
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			try
			{
				var e = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
				return e == null ? null : Engine.StartRoutine(this, e, methodName);
			}
			catch (System.Reflection.TargetInvocationException x) { Engine.Report(x.InnerException); return null; }
		}
		public void StopCoroutine(string methodName) { foreach (var c in Engine.routines.Where(r => r.owner == this && r.name == methodName)) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in Engine.routines.Where(r => r.owner == this)) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, at = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.name == methodName); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object wait;
		internal int yieldFrame;
		internal float until;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is always true and progress always 1 in this stub, while Unity reports whether
		/// the operation has finished and how far it has got.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}
