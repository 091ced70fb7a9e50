// Stand-in for the Unity engine's player loop and physics: the host registers the scenes in build
// order and calls Frame; each frame is 0.02 s of game time times Time.timeScale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class PlayerLoop
	{
		public class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeTime;
			public int frame;
		}

		public static List<string> scenes = new List<string>();
		static List<Action> builders = new List<Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<Routine> routines = new List<Routine>();
		public static string activeScene;
		public static string pendingScene;
		public static bool quit;
		static int frameCount;

		public static void AddScene(string name, Action builder)
		{
			scenes.Add(name);
			builders.Add(builder);
		}

		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			// Awake and OnEnable for components added since the last wake run here, at the next
			// frame's start; Unity calls them as soon as a component is added to an active object.
			Wake();
			foreach(MonoBehaviour behaviour in Active<MonoBehaviour>())
			{
				if(!behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			SendToActive("Update");
			if(Time.deltaTime > 0)
			{
				// FixedUpdate runs once a frame, after Update; Unity runs it before Update, as
				// often as fixed steps fit the frame, and, as here, not when timeScale is 0.
				SendToActive("FixedUpdate");
				Physics.Step();
			}
			foreach(Routine routine in routines.ToArray())
			{
				if(!routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
				}
				else if(routine.frame < frameCount && Time.time >= routine.wakeTime)
				{
					routines.Remove(routine);
					Step(routine);
				}
			}
			Input.pressed.Clear();
			if(pendingScene != null)
			{
				Load();
			}
		}

		// The old scene's objects go (OnDisable), the builder sets the new one's fields, then Awake and OnEnable run.
		static void Load()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach(GameObject gameObject in objects.ToArray())
			{
				if(gameObject.transform.parent == null)
				{
					Object.Destroy(gameObject);
				}
			}
			activeScene = name;
			builders[scenes.IndexOf(name)]();
			Wake();
		}

		static void Wake()
		{
			foreach(MonoBehaviour behaviour in Active<MonoBehaviour>())
			{
				if(!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.awoken = true;
					Send(behaviour, "Awake");
					// OnEnable is sent only with Awake: unlike Unity, activating an object again
					// later does not resend it.
					Send(behaviour, "OnEnable");
				}
			}
		}

		public static List<T> Active<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(GameObject gameObject in objects.ToArray())
			{
				if(gameObject.activeInHierarchy)
				{
					found.AddRange(gameObject.components.OfType<T>());
				}
			}
			return found;
		}

		static void SendToActive(string message)
		{
			foreach(MonoBehaviour behaviour in Active<MonoBehaviour>())
			{
				if(behaviour.gameObject.activeInHierarchy)
				{
					Send(behaviour, message);
				}
			}
		}

		// As Unity does, an exception in a script is logged and the frame goes on.
		public static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				if(method != null)
				{
					method.Invoke(behaviour, arguments);
				}
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		// Runs a coroutine to its next yield: WaitForSeconds waits on game time, anything else a frame.
		public static void Step(Routine routine)
		{
			try
			{
				if(!routine.body.MoveNext())
				{
					return;
				}
			}
			catch(Exception e)
			{
				Debug.LogError(e);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			// Any other yield, a nested coroutine too, resumes the next frame; Unity runs a
			// yielded coroutine to its end first.
			routine.wakeTime = wait == null ? 0 : Time.time + wait.seconds;
			routine.frame = frameCount;
			routines.Add(routine);
		}
	}

	public enum ForceMode
	{
		Acceleration
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		internal Vector3 acceleration;
		internal List<Collider> touching = new List<Collider>();

		public void AddForce(Vector3 force, ForceMode mode)
		{
			acceleration = acceleration + force;
		}

		public void AddRelativeTorque(float x, float y, float z, ForceMode mode)
		{
			angularVelocity = angularVelocity + new Vector3(x, y, z) * Time.deltaTime;
		}
	}

	// A box around its object's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Contains(Vector3 point)
		{
			Vector3 offset = point - transform.position;
			return Math.Abs(offset.x) <= size.x / 2 && Math.Abs(offset.y) <= size.y / 2 && Math.Abs(offset.z) <= size.z / 2;
		}

		// Distance along the ray to the box, or infinity when it misses or starts inside, as in Unity.
		internal float Hit(Ray ray)
		{
			Vector3 origin = ray.origin - transform.position;
			float near = 0, far = float.PositiveInfinity;
			bool hit = Slab(origin.x, ray.direction.x, size.x / 2, ref near, ref far)
				&& Slab(origin.y, ray.direction.y, size.y / 2, ref near, ref far)
				&& Slab(origin.z, ray.direction.z, size.z / 2, ref near, ref far);
			return hit && near > 0 ? near : float.PositiveInfinity;
		}

		static bool Slab(float origin, float direction, float half, ref float near, ref float far)
		{
			if(Math.Abs(direction) < 1e-6f)
			{
				return Math.Abs(origin) <= half;
			}
			float first = (-half - origin) / direction, second = (half - origin) / direction;
			near = Math.Max(near, Math.Min(first, second));
			far = Math.Min(far, Math.Max(first, second));
			return near <= far;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.PositiveInfinity;
			foreach(Collider box in PlayerLoop.Active<Collider>())
			{
				hitInfo.distance = Math.Min(hitInfo.distance, box.Hit(ray));
			}
			return hitInfo.distance <= maxDistance;
		}

		// Gravity, the forces of the step, drag, then position and yaw; OnCollisionEnter when a body enters a box.
		internal static void Step()
		{
			float deltaTime = Time.deltaTime;
			foreach(Rigidbody body in PlayerLoop.Active<Rigidbody>())
			{
				body.velocity = (body.velocity + (body.acceleration + gravity) * deltaTime) * Mathf.Clamp01(1 - body.drag * deltaTime);
				body.acceleration = new Vector3();
				body.angularVelocity = body.angularVelocity * Mathf.Clamp01(1 - body.angularDrag * deltaTime);
				Transform transform = body.transform;
				transform.position = transform.position + body.velocity * deltaTime;
				double yaw = body.angularVelocity.y * deltaTime;
				float cos = (float)Math.Cos(yaw), sin = (float)Math.Sin(yaw);
				Vector3 forward = transform.forward;
				transform.rotation = Quaternion.LookRotation(new Vector3(forward.x * cos + forward.z * sin, forward.y, forward.z * cos - forward.x * sin), Vector3.up);
				// Boxes test only the body's position and push nothing back, so bodies pass
				// through them, unlike Unity's colliders.
				foreach(Collider box in PlayerLoop.Active<Collider>())
				{
					if(!box.Contains(transform.position))
					{
						body.touching.Remove(box);
					}
					else if(!body.touching.Contains(box))
					{
						body.touching.Add(box);
						Collision collision = new Collision();
						collision.collider = box;
						foreach(MonoBehaviour behaviour in body.gameObject.components.OfType<MonoBehaviour>())
						{
							PlayerLoop.Send(behaviour, "OnCollisionEnter", collision);
						}
					}
				}
			}
		}
	}
}
