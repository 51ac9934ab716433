using System;

namespace Game {
    /// <summary>
    /// Attribute to mark a class as on the boundary between the Unity engine and our code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GameObjectBoundary : Attribute {}
}
