/*
 * A Ninject module that maps the game's interfaces to Unity-backed implementations. Bindings in
 * the functor scope share one instance per boundary resolution, singletons live as long as the
 * kernel, and unscoped bindings are created per request. The plugin and platform utilities are
 * chosen by the running platform.
 */
using System;
using Ninject.Modules;
using UnityEngine;
using Testable;
using System.Reflection;
using Game;
using Ninject.Activation;
using Ninject;

public class UnityModule : NinjectModule {

	private Func<IContext, object> levelScope;
		
	public UnityModule(Func<IContext, object> levelScope) {
		this.levelScope = levelScope;
	}
	#region implemented abstract members of NinjectModule
	
	/// <summary>
	/// Walks up the request chain until it finds a request whose target type carries
	/// GameObjectBoundary, and uses that context as the scope object. Example: requests for
	/// IGameObject and IRigidBody made while one boundary-marked type is being built resolve to the
	/// same context, so they get the same instances. A root request with no target ends the walk
	/// and becomes the scope itself.
	/// </summary>
	public static object functor(IContext context) {
		if(context.Request.Target != null && context.Request.Target.Type.IsDefined(typeof(GameObjectBoundary), true))
		{
			return context;
		}
		else if(context.Request.ParentContext != null)
		{
			return functor(context.Request.ParentContext);
		}
		else
		{
			return context;
		}
	}
	
	public override void Load ()
	{
		Bind<IPathfinder> ().To<UnityPathfinder> ().InSingletonScope();
		Bind<GameObject> ().To<GameObject> ().InScope(functor);
		Bind<IGameObject> ().To<UnityGameObject> ().InScope(functor);
		Bind<IAudioSource> ().To<UnityAudioSource> ();
		Bind<ILogger> ().To<UnityLogger> ();
		Bind<IRigidBody> ().To<UnityRigidBody> ().InScope(functor);
		Bind<INavmeshAgent> ().To<UnityNavmeshAgent> ().InScope(functor);
		Bind<ISphereCollider> ().To<UnitySphereCollider> ().InScope(functor);
		Bind<IVectorLine> ().To<UnityVectorLine> (); // not in the level scope, since these often need to last longer than the level.
		Bind<IMaths> ().To<UnityMath>().InSingletonScope();
		Bind<ITimer> ().To<UnityTimer> ().InSingletonScope();
		Bind<ILayerMask>().To<UnityLayerMask>().InSingletonScope();
		Bind<IPackedSpriteFactory>().To<UnityPackedSpriteFactory>().InSingletonScope();
		Bind<IResourceLoader>().To<UnityResourceLoader>().InSingletonScope();
		Bind<IPhysics>().To<UnityPhysics>().InSingletonScope();
		Bind<IUtil>().To<UnityUtil>().InSingletonScope();
		Bind<IUserPrefs>().To<UnityUserPrefs>().InSingletonScope();
		Bind<IAudioListener>() .To<UnityAudioListener>();
		Bind<IDecalManager>().ToProvider<DecalProvider>().InSingletonScope();
		Bind<IAnalytics>().ToProvider<AnalyticsProvider>().InSingletonScope();

		// Android and iPhone get native bindings; any other platform, including the editor, gets
		// the fake plugin and the default utilities.
		if(Application.platform == RuntimePlatform.Android)
		{
			Bind<ITapJoyPlugin>().To<AndroidTapjoyImpl>().InSingletonScope();
			Bind<IPlatformUtil>().To<AndroidPlatformUtil>().InSingletonScope();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Bind<ITapJoyPlugin>().To<IOSTapjoyImpl>().InSingletonScope();
			Bind<IPlatformUtil>().To<IOSPlatformUtil>().InSingletonScope();
		}
		else
		{
			Bind<ITapJoyPlugin>().To<FakeTapjoyPlugin>().InSingletonScope();
			Bind<IPlatformUtil>().To<DefaultPlatformUtil>().InSingletonScope();
		}
		Bind<IBulletTracer>().To<UnityBulletTracer>();
		Bind<IReferralsAdapter>().To<ReferralsHttpAdapter>().InSingletonScope();
	}

	private class DecalProvider : Ninject.Activation.IProvider<IDecalManager>
	{
		public object Create (IContext context)
		{
			GameObject decals = (GameObject)GameObject.Instantiate(Resources.Load("prefab/DecalManager"));
			DecalManager script = decals.GetComponent<DecalManager>();
			// The manager is initialised before it is handed out, and singleton scope means this
			// prefab is created only once per kernel.
			script.onInit();
			return script;
		}

		public Type Type {
			get {
				return typeof(IDecalManager);
			}
		}
	}

	private class AnalyticsProvider : Ninject.Activation.IProvider<IAnalytics>
	{
		public object Create (IContext context)
		{
			GameObject root = (GameObject)GameObject.Instantiate(Resources.Load("prefab/GoogleAnalytics"));
			// Kept across scene loads so the single analytics instance outlives the level that
			// created it.
			GameObject.DontDestroyOnLoad(root);
			IAnalytics analytics = root.GetComponent<AnalyticsCollector>();
			return analytics;
		}
		
		public Type Type {
			get {
				return typeof(IAnalytics);
			}
		}
	}
}
	#endregion
