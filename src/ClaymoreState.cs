/// <summary>
/// Claymore states, declared in the order placed, exploding, gone.
/// </summary>
enum ClaymoreState {
	PLACED,
	EXPLODING,
	GONE
}
