// Stand-in for the EVP vehicle-physics asset: only the inputs that its vehicle physics would read
// (pedals, brakes, steering wheel). The physics itself is not rebuilt.
using UnityEngine;

namespace EVP {
	public class VehicleStandardInput : MonoBehaviour {
		public static float gaz, fren, elFreni, brake;
	}

	public static class Steering {
		public static float wheelAngle;
		public static bool wheelBeingHeld;
	}
}
