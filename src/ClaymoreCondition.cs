/// <summary>
/// Two conditions a claymore can report: undead detected, or done exploding.
/// </summary>
enum ClaymoreCondition {
	UNDEAD_DETECTED,
	DONE_EXPLODING
}
