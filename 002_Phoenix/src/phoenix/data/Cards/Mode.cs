/*
 * Three card display modes: detailed, tile and large tile.
 */
namespace phoenix.data.Cards {
	public enum Mode {
		Detailed,
		Tile,
		LargeTile
	}
}
