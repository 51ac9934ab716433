namespace Testable {
	/// <summary>
	/// Game logic living on an IGameObject; the object calls Update every frame while enabled, and
	/// OnDestroy when it is destroyed.
	/// </summary>
	public abstract class TestableComponent {
		protected TestableComponent(IGameObject obj) {
			Obj = obj;
			enabled = true;
			obj.addComponent(this);
		}

		public IGameObject Obj { get; private set; }

		public bool enabled { get; set; }

		public virtual void Update() { }

		public virtual void OnDestroy() { }
	}
}
