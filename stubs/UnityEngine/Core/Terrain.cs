// Stand-in for UnityEngine.Terrain and TerrainData: kept, never drawn.
namespace UnityEngine {

	public class Terrain : Behaviour {
		public TerrainData terrainData { get; set; }
	}

	public class TerrainData : Object {
	}
}
