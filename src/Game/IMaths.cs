namespace Game {

	/// <summary>
	/// Randomness behind an interface so callers can be tested with fixed outcomes.
	/// </summary>
	public interface IMaths {
		
		bool trueOneInN (int n);
		
		float randomNormalised ();
		
	}
}
