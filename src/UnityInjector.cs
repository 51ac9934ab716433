/*
 * Lazily builds one shared Ninject kernel from three modules. On that first call it also creates a
 * LevelLoadListener object that is kept across scene loads.
 */
using UnityEngine;

using Ninject;
using Ninject.Activation;

public class UnityInjector
{
    private static IKernel kernel;
    public static object levelScope = new object();

    public static IKernel get()
    {
        if (kernel == null)
        {
            kernel = new StandardKernel(new UnityNinjectSettings(), new UnityModule(scoper), new Game.GameModule(scoper));

            GameObject listenerObject = new GameObject();
            GameObject.DontDestroyOnLoad(listenerObject);
            listenerObject.name = "LevelLoadListener";
            listenerObject.AddComponent<LevelLoadListener>();
        }
        return kernel;
    }

    /// <summary>
    /// Every binding using this scope shares one cache for as long as levelScope holds the same
    /// object.
    /// </summary>
    static object scoper(IContext context)
    {
        return levelScope;
    }
}
