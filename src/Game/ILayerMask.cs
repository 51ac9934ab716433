/*
 * Maps a layer name to its index, which callers shift into bitmasks.
 */
namespace Game {
	public interface ILayerMask {
		int NameToLayer(string layerName);
	}
}
