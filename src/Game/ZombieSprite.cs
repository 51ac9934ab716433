namespace Game {
	/// <summary>
	/// Animation indices of the zombie sprite.
	/// </summary>
	public enum ZombieSprite {
		WALK,
		ATTACK,
		DIE
	}
}
