// Stand-in for the Unity engine (see README.md): 2D colliders, raycasts and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		/// <summary>
		/// The centre is the transform position alone, unlike Unity's colliders, whose offset
		/// property shifts it from there.
		/// </summary>
		internal Vector2 worldCenter { get { return transform.position; } }

		/// <summary>Distance along the unit direction dir (zero: the point only) at which the ray
		/// from origin meets the collider, within maxDistance.</summary>
		internal abstract bool RayHit(Vector2 origin, Vector2 dir, float maxDistance, out float distance);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		/// <summary>Half the world size: size scaled by |lossyScale|.</summary>
		internal Vector2 half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(size.x * Math.Abs(s.x) * 0.5f, size.y * Math.Abs(s.y) * 0.5f);
			}
		}

		/// <summary>
		/// Boxes here stay axis-aligned whatever the transform's rotation, unlike Unity's
		/// BoxCollider2D, which turns with its transform.
		/// </summary>
		internal override bool RayHit(Vector2 origin, Vector2 dir, float maxDistance, out float distance)
		{
			Vector2 c = worldCenter, h = half;
			float[] o = { origin.x, origin.y }, d = { dir.x, dir.y };
			float[] min = { c.x - h.x, c.y - h.y }, max = { c.x + h.x, c.y + h.y };
			distance = 0f;
			float tMin = 0f, tMax = maxDistance;
			for(int i = 0; i < 2; i++)
			{
				if(d[i] == 0f)
				{
					if(o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if(t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if(t1 > tMin) tMin = t1;
				if(t2 < tMax) tMax = t2;
				if(tMin > tMax) return false;
			}
			distance = tMin;
			return true;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal override bool RayHit(Vector2 origin, Vector2 dir, float maxDistance, out float distance)
		{
			distance = 0f;
			Vector2 oc = origin - worldCenter;
			float r = worldRadius;
			float cc = oc.sqrMagnitude - r * r;
			if(cc <= 0f) return true;
			if(dir.x == 0f && dir.y == 0f) return false;
			float b = oc.x * dir.x + oc.y * dir.y;
			float disc = b * b - cc;
			if(disc < 0f) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if(t < 0f || t > maxDistance) return false;
			distance = t;
			return true;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>Collider pairs (in creation order) that overlapped at the last fixed step.</summary>
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>The nearest enabled collider on an active object of the mask met by the ray.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.normalized;
			var hit = new RaycastHit2D();
			float best = float.PositiveInfinity;
			foreach(Collider2D c in Colliders())
			{
				if((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if(c.RayHit(origin, dir, distance, out float t) && t < best)
				{
					best = t;
					hit.collider = c;
					hit.point = origin + dir * t;
					hit.distance = t;
				}
			}
			return hit;
		}

		/// <summary>Enabled colliders of active live scene objects, in creation order.</summary>
		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach(GameObject go in Engine.all)
			{
				if(!go.InScene || !go.activeInHierarchy) continue;
				foreach(Component c in go.components)
					if(c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
			}
			return list;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if(a is CircleCollider2D && b is BoxCollider2D) { Collider2D t = a; a = b; b = t; }
			Vector2 d = b.worldCenter - a.worldCenter;
			if(a is BoxCollider2D ba)
			{
				Vector2 ha = ba.half;
				if(b is BoxCollider2D bb)
				{
					Vector2 hb = bb.half;
					return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y;
				}
				var cb = (CircleCollider2D)b;
				float r = cb.worldRadius;
				float nx = Math.Max(-ha.x, Math.Min(ha.x, d.x)), ny = Math.Max(-ha.y, Math.Min(ha.y, d.y));
				float ex = d.x - nx, ey = d.y - ny;
				return ex * ex + ey * ey < r * r;
			}
			float rr = ((CircleCollider2D)a).worldRadius + ((CircleCollider2D)b).worldRadius;
			return d.sqrMagnitude < rr * rr;
		}

		/// <summary>After a fixed step: OnCollisionEnter2D for new overlaps, OnCollisionStay2D for old ones.</summary>
		internal static void Step()
		{
			// Messages here go to any two overlapping colliders on different objects, with no
			// Rigidbody2D needed and no OnCollisionExit2D when they part; Unity sends 2D collision
			// messages only where a Rigidbody2D takes part, and sends OnCollisionExit2D on
			// separation.
			List<Collider2D> cols = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var events = new List<(Collider2D a, Collider2D b, bool enter)>();
			for(int i = 0; i < cols.Count; i++)
			{
				for(int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if(ReferenceEquals(a.gameObject, b.gameObject) || !Overlap(a, b)) continue;
					now.Add((a, b));
					events.Add((a, b, !contacts.Contains((a, b))));
				}
			}
			contacts = now;
			foreach(var e in events)
			{
				string message = e.enter ? "OnCollisionEnter2D" : "OnCollisionStay2D";
				Engine.SendCollision(e.a.gameObject, message, new Collision2D { gameObject = e.b.gameObject, collider = e.b });
				Engine.SendCollision(e.b.gameObject, message, new Collision2D { gameObject = e.a.gameObject, collider = e.a });
			}
		}
	}
}
