// Stand-in for the Unity engine, which can't run here: bodies, sphere triggers, renderers and text.
// Only what src/ and play/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
		public Vector3 velocity, angularVelocity;
		public float drag;
		Vector3 force;

		// Acts for one step along the body's rotation, on a mass of 1.
		public void AddRelativeForce(Vector3 relativeForce) {
			force = force + transform.rotation * relativeForce;
		}

		// One fixed step: bodies move by velocity, damped by drag; a pair of colliders that begins to
		// overlap sends OnTriggerEnter to both sides.
		internal static void Step() {
			float dt = Time.deltaTime;
			foreach (Rigidbody body in GameObject.Live<Rigidbody>()) {
				body.velocity = (body.velocity + body.force * dt) * Math.Max(0, 1 - body.drag * dt);
				body.force = Vector3.zero;
				body.transform.position = body.transform.position + body.velocity * dt;
			}
			List<SphereCollider> colliders = GameObject.Live<SphereCollider>().FindAll(c => c.enabled);
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
					float reach = colliders[i].radius + colliders[j].radius;
					if (d.x * d.x + d.y * d.y + d.z * d.z < reach * reach) now.Add((colliders[i], colliders[j]));
				}
			foreach (var (a, b) in now)
				if (!touching.Contains((a, b))) {
					Enter(a, b);
					Enter(b, a);
				}
			touching = now;
		}

		static void Enter(Collider self, Collider other) {
			if (self.gameObject.activeInHierarchy)
				foreach (Component c in self.gameObject.components.ToArray()) c.Send("OnTriggerEnter", other);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) {
			floats[name] = value;
		}

		public float GetFloat(string name) {
			float value;
			floats.TryGetValue(name, out value);
			return value;
		}
	}

	// Reading material gives this renderer its own Material.
	public class Renderer : Component {
		Material own;

		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class TextMesh : Component {
		public string text;
	}
}
