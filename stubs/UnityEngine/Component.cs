// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour of Unity 4: components on a
// GameObject, the enabled flag, and the MonoBehaviour's coroutines, driven by Engine.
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

		public Rigidbody rigidbody { get { return attachedTo.rigidbody; } }
		public Collider collider { get { return attachedTo.collider; } }
		public Renderer renderer { get { return attachedTo.renderer; } }
		public AudioSource audio { get { return attachedTo.audio; } }
		public Camera camera { get { return attachedTo.camera; } }

		/// <summary>Unity 4's obsolete Component.active: the active flag of the component's GameObject.</summary>
		public bool active { get { return attachedTo.active; } set { attachedTo.active = value; } }

		public Component GetComponent(Type type) { return attachedTo.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return attachedTo.GetComponent<T>(); }
		public Component GetComponent(string type) { return attachedTo.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return attachedTo.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return attachedTo.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { attachedTo.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { attachedTo.SendMessage(methodName, null, options); }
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
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(Engine.CallWithResult(this, methodName, null) as IEnumerator); }
	}

	/// <summary>
	/// Unity's Coroutine derives from YieldInstruction, but this one does not; it only holds the
	/// routine, its owner, waitFor and done, which are internal, so only code in this assembly can
	/// read or set them.
	/// </summary>
	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal bool done;
	}
}
