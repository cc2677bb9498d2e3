// Stand-in for the Unity engine: plain rendering types (materials, textures, sprites, renderers, cameras,
// command buffers, GUI drawing) that hold what the scripts set and record what they draw. Nothing is drawn.
// Not Unity's code; only what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine {
	public class Shader : Object {
		public static Shader Find (string name) {
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object {
		public Shader shader;
		public Material () { }
		public Material (Shader shader) { this.shader = shader; }
		public Material (Material source) {
			shader = source.shader;
			name = source.name;
		}
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture {
		static Texture2D white;

		static Texture2D () { EngineHost.Cleared += () => white = null; }

		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}

		public static Texture2D whiteTexture {
			get {
				if (white == null) {
					white = new Texture2D(4, 4);
					white.name = "white";
				}
				return white;
			}
		}
	}

	public class RenderTexture : Texture {
		public int depth;
		public bool useMipMap = true;
		public FilterMode filterMode = FilterMode.Bilinear;

		public RenderTexture (int width, int height, int depth) {
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}

	public class Sprite : Object {
		readonly Rect size;

		// Stand-in constructor: a blank sprite of that size (one unit a pixel).
		public Sprite (float width, float height) { size = new Rect(0, 0, width, height); }

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(size.width, size.height, 0)); } }
	}

	public class Renderer : Component {
		Material shared;
		public bool enabled { get; set; } = true;
		public Material material { get { return shared; } set { shared = value; } }
		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;

		// The sprite's size scaled by this object's and its parents' local scales, around its position.
		public override Bounds bounds {
			get {
				if (sprite == null)
					return new Bounds(transform.position, Vector3.zero);
				float sx = 1, sy = 1;
				for (Transform t = transform; t != null; t = t.parent) {
					sx *= t.localScale.x;
					sy *= t.localScale.y;
				}
				Vector3 size = sprite.bounds.size;
				return new Bounds(transform.position, new Vector3(size.x * sx, size.y * sy, 0));
			}
		}
	}

	public class Camera : Behaviour {
		readonly List<KeyValuePair<CameraEvent, CommandBuffer>> buffers = new List<KeyValuePair<CameraEvent, CommandBuffer>>();
		public RenderTexture targetTexture;
		public int cullingMask = -1;

		public void AddCommandBuffer (CameraEvent evt, CommandBuffer buffer) {
			buffers.Add(new KeyValuePair<CameraEvent, CommandBuffer>(evt, buffer));
		}

		// The buffers added at that event, in the order they were added.
		public CommandBuffer[] GetCommandBuffers (CameraEvent evt) {
			List<CommandBuffer> found = new List<CommandBuffer>();
			foreach (KeyValuePair<CameraEvent, CommandBuffer> pair in buffers) {
				if (pair.Key == evt)
					found.Add(pair.Value);
			}
			return found.ToArray();
		}
	}

	public static class GUI {
		public struct DrawnTexture {
			public Rect rect;
			public Texture texture;
			public Color color;
		}

		// What DrawTexture drew during the current frame; emptied at the start of each frame.
		public static readonly List<DrawnTexture> drawn = new List<DrawnTexture>();
		public static Color color = Color.white;

		static GUI () {
			EngineHost.Cleared += () => {
				drawn.Clear();
				color = Color.white;
			};
		}

		public static void DrawTexture (Rect position, Texture image) {
			// Subscribed again at each draw, since the host's Clear removes frame subscribers.
			EngineHost.OnFrame -= NewFrame;
			EngineHost.OnFrame += NewFrame;
			drawn.Add(new DrawnTexture { rect = position, texture = image, color = color });
		}

		static void NewFrame () { drawn.Clear(); }
	}
}

namespace UnityEngine.Rendering {
	public enum BuiltinRenderTextureType { CurrentActive, CameraTarget }

	public enum CameraEvent { BeforeImageEffects, AfterImageEffects, AfterEverything }

	public struct RenderTargetIdentifier {
		// A built-in target when texture is null, else that texture.
		public readonly BuiltinRenderTextureType builtin;
		public readonly Texture texture;

		RenderTargetIdentifier (BuiltinRenderTextureType builtin, Texture texture) {
			this.builtin = builtin;
			this.texture = texture;
		}

		public static implicit operator RenderTargetIdentifier (BuiltinRenderTextureType type) {
			return new RenderTargetIdentifier(type, null);
		}

		public static implicit operator RenderTargetIdentifier (Texture texture) {
			return new RenderTargetIdentifier(BuiltinRenderTextureType.CurrentActive, texture);
		}
	}

	public class CommandBuffer {
		public struct BlitCommand {
			public Texture source;
			public RenderTargetIdentifier dest;
		}

		public readonly List<BlitCommand> blits = new List<BlitCommand>();

		public void Blit (Texture source, RenderTargetIdentifier dest) {
			blits.Add(new BlitCommand { source = source, dest = dest });
		}
	}
}
