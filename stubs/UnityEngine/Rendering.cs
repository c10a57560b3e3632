// Stand-in for the Unity engine (see README.md): renderers, sprites, text, camera, screen and animator state (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Sprite : Object
	{
		/// <summary>Size in world units.</summary>
		public Vector2 size { get; private set; }

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			size = new Vector2(width, height);
		}
	}

	public class Renderer : Component
	{
		Material materialInstance;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		/// <summary>This renderer's own Material.</summary>
		public Material material
		{
			get
			{
				if(ReferenceEquals(materialInstance, null)) materialInstance = new Material { name = name };
				return materialInstance;
			}
			set { materialInstance = value; }
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal override void AfterCopy()
		{
			if(!ReferenceEquals(materialInstance, null)) materialInstance = new Material(materialInstance);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		/// <summary>Centred on the object; the sprite's size scaled by |lossyScale|.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = sprite == null ? Vector2.zero : sprite.size;
				return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0f));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	/// <summary>An orthographic 2D camera: the view is centred on its x, y with half-height orthographicSize.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The Camera of the first active object tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.all)
				{
					if(go.InScene && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera cam = go.GetComponent<Camera>();
						if(cam != null) return cam;
					}
				}
				return null;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 pixel)
		{
			Vector3 c = transform.position;
			float x = c.x - halfWidth + pixel.x / Screen.width * 2f * halfWidth;
			float y = c.y - orthographicSize + pixel.y / Screen.height * 2f * orthographicSize;
			return new Ray(new Vector3(x, y, c.z), new Vector3(0f, 0f, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 c = transform.position;
			float x = (world.x - (c.x - halfWidth)) / (2f * halfWidth) * Screen.width;
			float y = (world.y - (c.y - orthographicSize)) / (2f * orthographicSize) * Screen.height;
			return new Vector3(x, y, world.z - c.z);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		/// <summary>Seconds in the state divided by the Animator's stateLength.</summary>
		public float normalizedTime { get; internal set; }

		public bool IsName(string name) { return name == state; }
	}

	/// <summary>Plays no clips: holds a state name, its elapsed time and the bool parameters.</summary>
	public class Animator : Behaviour
	{
		public string currentState = "";
		public float stateLength = 1f;
		internal float stateTime;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetBool(string name, bool value) { bools[name] = value; }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentState = stateName;
			stateTime = normalizedTime * stateLength;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo
			{
				state = currentState,
				normalizedTime = stateLength > 0f ? stateTime / stateLength : 0f
			};
		}

		internal override void AfterCopy() { bools = new Dictionary<string, bool>(bools); }
	}
}
