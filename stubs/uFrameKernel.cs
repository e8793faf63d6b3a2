// Stand-in for the uFrame kernel library (uFrame.Kernel, uFrame.IOC): services, injection and the event bus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace uFrame.IOC
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class InjectAttribute : Attribute
	{
	}

	public class UFrameContainer
	{
		private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

		public void RegisterInstance(Type type, object instance) { instances[type] = instance; }

		/// <summary>The instance registered under T (or one assignable to T), else null.</summary>
		public T Resolve<T>(string name = null, bool requireInstance = false, params object[] args) where T : class
		{
			// name, requireInstance and args are ignored here, so named registrations are not told
			// apart as in uFrame's container.
			return Resolve(typeof(T)) as T;
		}

		private object Resolve(Type type)
		{
			object found;
			if (instances.TryGetValue(type, out found)) return found;
			foreach (var o in instances.Values) if (type.IsInstanceOfType(o)) return o;
			return null;
		}

		/// <summary>Fills the [Inject] fields (any visibility, base classes too) from the registered instances.</summary>
		public void Inject(object obj)
		{
			// Only fields are filled here; [Inject] properties stay unset, whereas uFrame's
			// container injects both.
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsDefined(typeof(InjectAttribute), true)) f.SetValue(obj, Resolve(f.FieldType));
		}
	}
}

namespace uFrame.Kernel
{
	using uFrame.IOC;

	public enum SceneState { Loading, Loaded, Unloaded }

	public class SceneLoaderEvent
	{
		public SceneState State;
		public Scene SceneRoot;
	}

	/// <summary>The bus: GetEvent&lt;T&gt;() streams, Publish delivers to the subscribers of the object's runtime type.</summary>
	public class EventAggregator
	{
		private interface IChannel { void Push(object evt); }
		private class Channel<T> : IChannel
		{
			public readonly Subject<T> subject = new Subject<T>();
			public void Push(object evt) { subject.OnNext((T)evt); }
		}

		private readonly Dictionary<Type, IChannel> channels = new Dictionary<Type, IChannel>();

		public IObservable<T> GetEvent<T>()
		{
			IChannel c;
			if (!channels.TryGetValue(typeof(T), out c)) channels[typeof(T)] = c = new Channel<T>();
			return ((Channel<T>)c).subject;
		}

		public void Publish(object evt)
		{
			// Each publish is also recorded as "event " plus the type name for the tests' log,
			// which uFrame's aggregator does not do.
			Engine.Record("event " + evt.GetType().Name);
			IChannel c;
			if (channels.TryGetValue(evt.GetType(), out c)) c.Push(evt);
		}
	}

	public static class SubscribeExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return System.ObservableExtensions.Subscribe(source, onNext);
		}
	}

	public class uFrameKernel : MonoBehaviour
	{
		public static bool IsKernelLoaded;
		public static uFrameKernel Instance;
		public static UFrameContainer Container = new UFrameContainer();
		public static EventAggregator EventAggregator = new EventAggregator();

		private void Awake()
		{
			Instance = this;
			Container = new UFrameContainer();
			EventAggregator = new EventAggregator();
			IsKernelLoaded = false;
			DontDestroyOnLoad(gameObject);
			SceneManager.sceneLoaded += OnSceneLoaded;
			SceneManager.sceneUnloaded += OnSceneUnloaded;
		}

		private void Start()
		{
			var services = GetComponentsInChildren<SystemServiceMonoBehavior>();
			foreach (var s in services) Container.RegisterInstance(s.GetType(), s);
			foreach (var s in services) Container.Inject(s);
			foreach (var s in services) s.Setup();
			IsKernelLoaded = true;
			// A scene loaded before the kernel was ready (the engine's first scene) is announced now, as uFrame does.
			string first = SceneManager.GetActiveScene().name;
			if (!string.IsNullOrEmpty(first)) OnSceneLoaded(first);
		}

		private void OnDestroy()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
			if (Instance == this) { Instance = null; IsKernelLoaded = false; }
		}

		private void OnSceneLoaded(string sceneName)
		{
			if (Instance != this || !IsKernelLoaded) return;
			var root = FindObjectOfType<Scene>();
			Publish(new SceneLoaderEvent { State = SceneState.Loading, SceneRoot = root });
			Publish(new SceneLoaderEvent { State = SceneState.Loaded, SceneRoot = root });
		}

		private void OnSceneUnloaded(string sceneName)
		{
			if (Instance == this) Publish(new SceneLoaderEvent { State = SceneState.Unloaded });
		}

		public void Publish(object evt) { EventAggregator.Publish(evt); }
	}

	public class uFrameComponent : MonoBehaviour
	{
		/// <summary>The bus stream of T, silenced once this component is destroyed.</summary>
		public IObservable<T> OnEvent<T>()
		{
			return System.Reactive.Linq.Observable.Where(uFrameKernel.EventAggregator.GetEvent<T>(), _ => this);
		}

		public void Publish(object evt) { uFrameKernel.EventAggregator.Publish(evt); }

		protected virtual IEnumerator Start()
		{
			while (!uFrameKernel.IsKernelLoaded) yield return null;
			uFrameKernel.Container.Inject(this);
			KernelLoaded();
		}

		public virtual void KernelLoaded() { }
	}

	/// <summary>A scene's root component.</summary>
	public class Scene : uFrameComponent
	{
	}

	public class SystemServiceMonoBehavior : MonoBehaviour
	{
		public virtual void Setup() { }

		public IObservable<T> OnEvent<T>()
		{
			return System.Reactive.Linq.Observable.Where(uFrameKernel.EventAggregator.GetEvent<T>(), _ => this);
		}

		public void Publish(object evt) { uFrameKernel.EventAggregator.Publish(evt); }
	}
}
