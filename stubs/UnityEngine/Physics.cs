// Stand-in for the Unity engine: plain physics bodies and colliders. Nothing moves by itself; the host puts
// bodies to rest and sends trigger messages.
// Not Unity's code; only what the game's scripts and the host call.

namespace UnityEngine {
	public class Rigidbody : Component {
		Vector3 linear, angular;
		bool sleeping;

		// A nonzero velocity wakes the body.
		public Vector3 velocity {
			get { return linear; }
			set { linear = value; if (value != Vector3.zero) sleeping = false; }
		}

		public Vector3 angularVelocity {
			get { return angular; }
			set { angular = value; if (value != Vector3.zero) sleeping = false; }
		}

		public bool IsSleeping () { return sleeping; }
		public void WakeUp () { sleeping = false; }

		// Called by the host: the body comes to rest.
		public void Sleep () {
			linear = Vector3.zero;
			angular = Vector3.zero;
			sleeping = true;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
		public bool enabled { get; set; } = true;
	}

	public class SphereCollider : Collider { }

	public class BoxCollider : Collider { }
}
