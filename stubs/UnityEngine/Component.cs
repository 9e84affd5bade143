// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour of Unity 4: components on a
// GameObject, the enabled flag, and the MonoBehaviour's Invoke and coroutines, driven by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } }
		public Transform transform { get { return attachedTo.transform; } }
		public override string name { get { return attachedTo.name; } set { attachedTo.name = value; } }
		public string tag { get { return attachedTo.tag; } set { attachedTo.tag = value; } }

		public Rigidbody rigidbody { get { return attachedTo.rigidbody; } }
		public Collider collider { get { return attachedTo.collider; } }
		public Renderer renderer { get { return attachedTo.renderer; } }
		public AudioSource audio { get { return attachedTo.audio; } }
		public Camera camera { get { return attachedTo.camera; } }
		public Light light { get { return attachedTo.light; } }

		/// <summary>Unity 4's obsolete Component.active: the active flag of the component's GameObject.</summary>
		public bool active { get { return attachedTo.active; } set { attachedTo.active = value; } }

		public bool CompareTag(string tag) { return attachedTo.CompareTag(tag); }
		public Component GetComponent(Type type) { return attachedTo.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return attachedTo.GetComponent<T>(); }
		public Component GetComponent(string type) { return attachedTo.GetComponent(type); }
		public Component[] GetComponents(Type type) { return attachedTo.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return attachedTo.GetComponents<T>(); }
		public Component GetComponentInChildren(Type t) { return attachedTo.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() where T : Component { return attachedTo.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return attachedTo.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return attachedTo.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { attachedTo.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { attachedTo.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { attachedTo.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { attachedTo.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; }

		public void Invoke(string methodName, float time) { Engine.Schedule(Time.time + time, () => Engine.Call(this, methodName), this, methodName, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Schedule(Time.time + time, () => Engine.Call(this, methodName), this, methodName, repeatRate);
		}
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Engine.StartCoroutine(this, Engine.CallWithResult(this, methodName, value) as IEnumerator, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal object waitFor;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
