namespace Testable {
	public delegate void FrameDelegate(int frame);
}
