/*
 * Per-level tuning values set in the inspector and read by other code.
 */
namespace Data {
	
	using ELNOVO.Global;
	using ELNOVO.Manager;
	
	using UnityEngine;

	public class LevelData : MonoBehaviour {

		public float maxWaterHeight = 4f;
		public float minWaterHeight = -5f;

		public float maxWaterHeight_R;
		public float minWaterHeight_R;

		public float ballStartX;

		public int paddlIdx;

		public int PaddleVariable;
		
	}

}
