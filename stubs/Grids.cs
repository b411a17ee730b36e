// Stand-in for the grids add-on (namespaces Gamelogic and Gamelogic.Grids): the sprite cell, the flat
// triangle grid with its hexagon shape and its map, and the helpers that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic {
	public class GLMonoBehaviour : MonoBehaviour { }

	public static class TransformExtensions {
		public static void ScaleByXYZ(this Transform transform, float factor) { transform.localScale = transform.localScale * factor; }
	}
}

namespace Gamelogic.Grids {
	// A cell drawn by the renderer of its child named "Sprite".
	public class SpriteCell : GLMonoBehaviour {
		public Sprite[] sprites = new Sprite[0];
		Color color = new Color(1, 1, 1);
		int frameIndex;
		SpriteRenderer spriteRenderer;

		public Color Color {
			get { return color; }
			set { color = value; __UpdatePresentation(true); }
		}

		public int FrameIndex {
			get { return frameIndex; }
			set { frameIndex = value; __UpdatePresentation(true); }
		}

		public SpriteRenderer SpriteRenderer {
			get {
				if(spriteRenderer == null) { Awake(); }
				return spriteRenderer;
			}
		}

		public void Awake() { spriteRenderer = transform.FindChild("Sprite").GetComponent<SpriteRenderer>(); }

		public virtual void __UpdatePresentation(bool forceUpdate) {
			SpriteRenderer.color = color;
			if(frameIndex < sprites.Length) { SpriteRenderer.sprite = sprites[frameIndex]; }
		}

		public void SetAngle(float angle) { transform.eulerAngles = new Vector3(0, 0, angle); }
	}

	public static class ExampleUtils {
		// The screen in world units, centred on the origin.
		public static Rect ScreenRect { get { return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height); } }

		public static readonly Color[] Colors = new[] {
			0xF2F2F2, 0xFF5154, 0xFFD061, 0x8AF9D2, 0x4CCCFF, 0xB28CFF, 0xFF8C42, 0x6BE06B,
			0xFF6FB5, 0x3D7DFF, 0xC8E04C, 0x35C9A8, 0xE0A07A, 0x9AA8B8, 0x7A4CFF
		}.Select(c => new Color((c >> 16) / 255f, (c >> 8 & 255) / 255f, (c & 255) / 255f)).ToArray();
	}

	// Triangle I of the rhombus (X, Y): 0 points up, 1 points down.
	public struct FlatTriPoint {
		public readonly int X, Y, I;
		public FlatTriPoint(int x, int y, int i) { X = x; Y = y; I = i; }
		public override string ToString() { return "(" + X + ", " + Y + ", " + I + ")"; }
	}

	public class FlatTriGrid<TCell> : IEnumerable<FlatTriPoint> {
		readonly Dictionary<FlatTriPoint, TCell> cells = new Dictionary<FlatTriPoint, TCell>();

		public static ShapeBuilder BeginShape() { return new ShapeBuilder(); }

		public TCell this[FlatTriPoint point] {
			get { return cells[point]; }
			set {
				if(!cells.ContainsKey(point)) { throw new ArgumentOutOfRangeException("point", point + " is not in the grid"); }
				cells[point] = value;
			}
		}

		public IEnumerator<FlatTriPoint> GetEnumerator() { return cells.Keys.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public class ShapeBuilder {
			int side;

			public ShapeBuilder Hexagon(int side) {
				this.side = side;
				return this;
			}

			// Every triangle whose centre lies inside the hexagon of the given side around the origin.
			public FlatTriGrid<TCell> EndShape() {
				FlatTriGrid<TCell> grid = new FlatTriGrid<TCell>();
				for(int y = -side; y < side; y++) {
					for(int x = -side; x < side; x++) {
						for(int i = 0; i < 2; i++) {
							float a = x + (1 + i) / 3f, b = y + (1 + i) / 3f;
							if(Math.Abs(a) < side && Math.Abs(b) < side && Math.Abs(a + b) < side) { grid.cells[new FlatTriPoint(x, y, i)] = default(TCell); }
						}
					}
				}
				return grid;
			}
		}
	}

	public interface IMap3D<TPoint> {
		Vector3 this[TPoint point] { get; }
	}

	public class FlatTriMap : IMap3D<FlatTriPoint> {
		readonly Vector2 cellSize;
		Rect window;
		Vector2 offset, anchor;

		public FlatTriMap(Vector2 cellDimensions) { cellSize = cellDimensions; }

		public FlatTriMap WithWindow(Rect window) {
			this.window = window;
			return this;
		}

		// Puts the middle of the grid's bounds at the middle of the window.
		public FlatTriMap AlignMiddleCenter(IEnumerable<FlatTriPoint> grid) {
			Vector2[] corners = grid.Select(Corner).ToArray();
			float midX = (corners.Min(c => c.x) + corners.Max(c => c.x) + cellSize.x) / 2;
			float midY = (corners.Min(c => c.y) + corners.Max(c => c.y) + cellSize.y) / 2;
			offset = new Vector2(window.x + window.width / 2 - midX, window.y + window.height / 2 - midY);
			return this;
		}

		public FlatTriMap AnchorCellMiddleCenter() {
			anchor = cellSize * 0.5f;
			return this;
		}

		public IMap3D<FlatTriPoint> To3DXY() { return this; }

		public Vector3 this[FlatTriPoint point] {
			get {
				Vector2 c = Corner(point);
				return new Vector3(c.x + offset.x + anchor.x, c.y + offset.y + anchor.y, 0);
			}
		}

		// Lower left corner of the triangle's bounds.
		Vector2 Corner(FlatTriPoint p) { return new Vector2((p.X + p.Y / 2f + p.I / 2f) * cellSize.x, p.Y * cellSize.y); }
	}
}
