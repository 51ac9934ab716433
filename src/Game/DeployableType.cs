/*
 * Three deployable kinds, named hand, hip and shoulder.
 */
namespace Game {
	public enum DeployableType {
		HAND,
		HIP,
		SHOULDER
	}
}
