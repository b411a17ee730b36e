// The program's start. It plays the engine's part: it builds in code the objects that each scene
// would hold, runs frames with Engine.Step and turns the commands read from standard input into
// the engine's input and messages.
using System;
using System.Globalization;
using System.Linq;
using Gamelogic.Grids;
using Tordara.Grids;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program {
	/// <summary>
	/// Each Engine.Step advances Time by this one sixtieth of a second, so "step 30" plays half a
	/// second.
	/// </summary>
	const float Frame = 1f / 60;
	/// <summary>
	/// These are the nine sprite names every hex cell gets, in the order FrameIndex counts them;
	/// Print looks FrameIndex up here, so it must stay within 0 to 8.
	/// </summary>
	static readonly string[] Frames = { "Empty", "Damage1", "Damage2", "Damage3", "Damage4", "Damage5", "Full1", "Full2", "Full3" };
	/// <summary>
	/// Stage sets these inactive prefabs; BuildLevel and Grid read them, so they are null until
	/// Stage has run.
	/// </summary>
	internal static GameObject damageText, effect, well, rangeSphere, projectile, triCell;

	static void Main() {
		// Build must be set before the first LoadLevel, because LoadLevel calls onLoadLevel at
		// once to build the new level's objects.
		Application.onLoadLevel = Build;
		Messenger.AddListener("defeatEvent", () => Console.WriteLine("event defeatEvent"));
		Messenger.AddListener("enableClicks", () => Console.WriteLine("event enableClicks"));
		Application.LoadLevel("intro");
		// One frame runs the Start of the intro's objects before the first state is printed.
		Engine.Step(Frame);
		Print();
		string line;
		// Reading stops at the end of input or at "quit"; blank lines are skipped, and every other
		// line is echoed, run and followed by a state print.
		while((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) { continue; }
			Console.WriteLine("> " + line.Trim());
			if(Run(words)) {
				Print();
			} else {
				Console.WriteLine("unknown command or missing number: " + line.Trim());
			}
		}
	}

	/// <summary>
	/// Returns false for an unknown command or a missing or unreadable number. The invariant
	/// culture makes "1.5" read the same on every locale, and the second number is only parsed
	/// after the first succeeds, so "click x 3" fails.
	/// </summary>
	static bool Run(string[] w) {
		float a = 0, b = 0;
		bool one = w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a);
		bool two = one && w.Length > 2 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
		switch(w[0]) {
			case "step":
				if(!one) { return false; }
				// The count is truncated, so "step 2.9" runs two frames and a negative count runs
				// none; this returns before the shared frame below.
				for(int i = 0; i < (int)a; i++) { Engine.Step(Frame); }
				return true;
			case "click":
				if(!two) { return false; }
				// Press and release fall in two frames.
				GameObject hit = Aim(a, b);
				// The press lasts until Input.Clear at the end of the next Step. OnMouseDown goes
				// out before that frame, OnMouseUp and OnClick after it, and the shared frame at
				// the end then runs once more.
				Input.PressMouseButton(0);
				if(hit) { hit.SendMessage("OnMouseDown"); }
				Engine.Step(Frame);
				if(hit) {
					hit.SendMessage("OnMouseUp");
					hit.SendMessage("OnClick");
				}
				break;
			case "dblclick":
				if(!two) { return false; }
				GameObject target = Aim(a, b);
				// A double click sends only the message; no button press is recorded.
				if(target) { target.SendMessage("OnDoubleClick"); }
				break;
			case "scroll":
				if(!one) { return false; }
				// The axis value is read only during the next frame, then cleared.
				Input.SetAxis("Mouse ScrollWheel", a);
				break;
			case "next":
				// Ending the dialogue also runs the callback its start registered, which may load
				// another level.
				Dialoguer.EndDialogue();
				break;
			case "win":
				if(!one) { return false; }
				ApplicationModel.completeLevel((int)a);
				break;
			case "lose":
				if(!one) { return false; }
				ApplicationModel.failLevel((int)a);
				break;
			default:
				return false;
		}
		// Every command but step ends with one frame, so its effects are in place before Print.
		Engine.Step(Frame);
		return true;
	}

	// Moves the mouse to the world point and finds the live object whose collider holds it.
	static GameObject Aim(float x, float y) {
		Vector3 point = new Vector3(x, y, 0);
		Camera cam = Camera.main;
		// Without a camera this assumes one at the origin. For example, world (0, 0) gives
		// viewport (0.5, 0.5) and mouse (568, 320), the middle of the 1136 by 640 screen.
		Vector3 view = cam ? cam.WorldToViewportPoint(point) : new Vector3(x / Screen.width + 0.5f, y / Screen.height + 0.5f, 0);
		Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
		// The z axis is ignored and only enabled sphere colliders on live objects count. When
		// colliders overlap, the one whose centre is nearest wins; a point outside all of them
		// gives null.
		return Object.FindObjectsOfType<SphereCollider>()
			.Where(c => c.enabled && Flat(c.transform.position, point) <= c.radius)
			.OrderBy(c => Flat(c.transform.position, point))
			.Select(c => c.gameObject).FirstOrDefault();
	}

	static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0)); }

	/// <summary>
	/// LoadLevel calls this after removing the old objects. The intro gets a Dialog set to show
	/// dialogue 0 and then load level0, every name starting with "level" gets the same battle, and
	/// any other name builds nothing.
	/// </summary>
	internal static void Build(string level) {
		if(level == "intro") {
			Dialog dialog = new GameObject("intro").AddComponent<Dialog>();
			dialog.dialogToShow = 0;
			dialog.levelToLoad = "level0";
		} else if(level == "ld31_level") {
			// The fifteen cells run from x = -420 to 420 in steps of 60 (i = 14 gives 420). With
			// radius 25 their colliders stay apart, and a click within 25 units of a centre hits
			// that cell.
			for(int i = 0; i < 15; i++) {
				GameObject cell = Place(i.ToString(), -420 + 60 * i, 100);
				Place("Sprite", 0, 0, cell).AddComponent<SpriteRenderer>();
				cell.AddComponent<SphereCollider>().radius = 25;
				cell.AddComponent<LevelCell>();
			}
			GameObject exp = Place("experience", 0, 200);
			exp.AddComponent<GUIText>();
			exp.AddComponent<ConstructionExpUI>();
			GameObject sheet = Place("sheet button", 0, -150);
			sheet.AddComponent<SphereCollider>().radius = 40;
			GameObject expSheet = Place("experience sheet", 0, -50);
			// Print reads this object's renderer to report the sheet, so the SpriteRenderer must
			// be added here.
			expSheet.AddComponent<SpriteRenderer>();
			sheet.AddComponent<ConstructionExpSheet>().expSheet = expSheet;
		} else if(level.StartsWith("level")) {
			BuildLevel();
		}
	}

	static void BuildLevel() {
		// Stage comes first so that the prefab fields assigned below are set. Cells sit 52 from
		// the heart: the turret at angle 0 is at (52, 0), and hex1 at 60° is at about (26, 45.03).
		Stage();
		Cell<GameCell>("heart", "HexHeart", 0, 0);
		TurretCell turret = Cell<TurretCell>("turret", "Hex", 0, 52);
		turret.turretProjectile = projectile;
		turret.rangeSpherePrefab = rangeSphere;
		for(int i = 1; i < 6; i++) { Cell<GameCell>("hex" + i, "Hex", i * 60, 52); }

		// Enemies come in at angles 60 to 300. Enemy picks colour (int)angle / 60, so these get
		// colours 1 to 5.
		EnemyBehaviour basic = Enemy<EnemyBehaviour>("enemy", "attack", 60, 200);
		basic.collisionEffect = effect;
		basic.damageText = damageText;
		EnemyDerpBehaviour derp = Enemy<EnemyDerpBehaviour>("derp", "heal", 120, 250);
		derp.collisionEffect = effect;
		derp.damageText = damageText;
		EnemyGravityBehaviour gravity = Enemy<EnemyGravityBehaviour>("gravity", "attack", 180, 300);
		gravity.collisionEffect = effect;
		gravity.damageText = damageText;
		gravity.gravityWell = well;
		EnemyNovaBehaviour nova = Enemy<EnemyNovaBehaviour>("nova", "attack", 240, 150);
		nova.collisionEffect = effect;
		nova.damageText = damageText;
		nova.explosionRadius = 40;
		EnemyPierceBehaviour pierce = Enemy<EnemyPierceBehaviour>("pierce", "pierce", 300, 350);
		pierce.collisionEffect = effect;
		pierce.damageText = damageText;

		Grid(400, 180);
	}

	// The camera and the inactive prefabs that a level's objects use.
	internal static void Stage() {
		GameObject cam = Place("camera", 0, 0);
		// Only z moves the camera off the heart; its x and y stay 0, so the screen is centred on
		// the origin.
		cam.transform.localPosition = new Vector3(0, 0, -50);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraControl>();
		// These prefabs are inactive, so their components get no Awake, Start or Update and are
		// not found by FindObjectsOfType. Copies made with Instantiate are active, because the
		// copy does not carry the inactive flag.
		damageText = Prefab("damage text");
		damageText.AddComponent<GUIText>();
		damageText.AddComponent<DamageText>();
		effect = Prefab("collision effect");
		well = Prefab("gravity well");
		well.AddComponent<GravityWell>();
		rangeSphere = Prefab("range sphere");
		rangeSphere.AddComponent<RangeSphere>();
		projectile = Prefab("projectile");
		projectile.AddComponent<EnemyMovement>();
		triCell = Prefab("tri cell");
		// SpriteCell finds its renderer through a child named "Sprite", so the child must be there
		// before the prefab is cloned.
		Place("Sprite", 0, 0, triCell).AddComponent<SpriteRenderer>();
		triCell.AddComponent<TriCell>();
		triCell.AddComponent<SpriteCell>();
	}

	/// <summary>
	/// Needs Stage to have run, since triCell is read here. Print counts the tiles whose parent is
	/// root.
	/// </summary>
	internal static TriGrid Grid(float x, float y) {
		TriGrid grid = Place("tri grid", x, y).AddComponent<TriGrid>();
		grid.cellPrefab = triCell.GetComponent<SpriteCell>();
		grid.root = Place("tiles", x, y);
		return grid;
	}

	/// <summary>
	/// With no parent the object is a root; otherwise x and y are relative to the parent, so (0, 0)
	/// puts a child on its parent.
	/// </summary>
	internal static GameObject Place(string name, float x, float y, GameObject parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	internal static GameObject Prefab(string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// An object at the given angle and distance from the heart.
	static GameObject Around(string name, float angle, float distance) {
		// The angle is in degrees, counterclockwise from +x. For example, 90° at distance 52 gives
		// about (0, 52).
		return Place(name, distance * (float)Math.Cos(angle * Math.PI / 180), distance * (float)Math.Sin(angle * Math.PI / 180));
	}

	// A hex cell with its nine frames, at the given angle and distance from the heart.
	internal static T Cell<T>(string name, string tag, float angle, float distance) where T : GameCell, new() {
		GameObject go = Around(name, angle, distance);
		go.tag = tag;
		Place("Sprite", 0, 0, go).AddComponent<SpriteRenderer>();
		go.AddComponent<SphereCollider>().radius = 26;
		T cell = go.AddComponent<T>();
		// Each cell gets its own new Sprite objects that carry only the names from Frames; no
		// images are loaded.
		cell.sprites = Frames.Select(f => new Sprite { name = f }).ToArray();
		return cell;
	}

	// An enemy on its way in from the given angle and distance, heading for the heart.
	internal static T Enemy<T>(string name, string action, float angle, float distance) where T : MonoBehaviour, new() {
		GameObject go = Around(name, angle, distance);
		// Angles from 0 up to below 900 give indexes 0 to 14, which fit the fifteen colours.
		go.AddComponent<SpriteRenderer>().color = ExampleUtils.Colors[(int)angle / 60];
		go.AddComponent<SphereCollider>().radius = 10;
		go.AddComponent<EnemyMovement>();
		CollisionAction collision = go.AddComponent<CollisionAction>();
		collision.actionType = action;
		collision.damageText = damageText;
		// T is added last, so its Awake already finds the movement and collision components. The
		// fields the caller sets after this returns are not yet set in Awake; Start is the first
		// place they are.
		return go.AddComponent<T>();
	}

	static void Print() {
		Console.WriteLine("level " + Application.loadedLevelName + " | xp " + ApplicationModel.currentExperience
			+ " shield " + ApplicationModel.shieldLevel + " collector " + ApplicationModel.collectorLevel
			+ " atomizer " + ApplicationModel.atomizerLevel + " piercer " + ApplicationModel.piercerLevel
			+ (Dialoguer.CurrentDialogue.HasValue ? " | dialogue " + Dialoguer.CurrentDialogue + " running" : string.Empty));
		// Only root objects get a line, in the order they were created; components on children are
		// reported through their root.
		foreach(Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) {
			GameObject go = t.gameObject;
			string s = "  " + go.name + " " + Num(t.position.x) + " " + Num(t.position.y);
			GameCell cell = go.GetComponent<GameCell>();
			// This indexing throws if FrameIndex leaves 0 to 8.
			if(cell) { s += " health " + cell.Health + " frame " + Frames[cell.FrameIndex] + " dead " + cell.Dead; }
			LevelCell levelCell = go.GetComponent<LevelCell>();
			if(levelCell) {
				SpriteRenderer sr = levelCell.SpriteRenderer;
				// IndexOf compares the colour field by field and gives -1 when it is not exactly
				// one of the listed colours.
				s += " complete " + levelCell.LevelComplete + " sprite " + Name(sr.sprite) + " colour " + Array.IndexOf(ExampleUtils.Colors, sr.color);
			}
			GUIText text = go.guiText;
			if(text) { s += " text \"" + text.text + "\""; }
			// The non-generic lookup is needed because the generic one only accepts Component
			// types, not an interface.
			IEnemyMovable mover = (IEnemyMovable)go.GetComponent(typeof(IEnemyMovable));
			if(mover != null) { s += " speed " + Num(mover.Speed) + " target " + mover.TargetPosition; }
			if(go.GetComponent<Camera>()) { s += " z " + Num(t.localPosition.z); }
			TriGrid grid = go.GetComponent<TriGrid>();
			if(grid) {
				SpriteCell[] tiles = Object.FindObjectsOfType<SpriteCell>().Where(c => c.transform.parent == grid.root.transform).ToArray();
				// A tile counts as full when its colour's alpha is above 0.
				s += " full tiles " + tiles.Count(c => c.Color.a > 0) + " of " + tiles.Length;
			}
			ConstructionExpSheet sheet = go.GetComponent<ConstructionExpSheet>();
			if(sheet) { s += " sheet " + (sheet.expSheet.renderer.enabled ? "shown" : "hidden"); }
			Console.WriteLine(s);
		}
	}

	/// <summary>
	/// Shows at most two decimals: 26.0 prints "26" and 45.0333 prints "45.03".
	/// </summary>
	static string Num(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string Name(Sprite sprite) { return sprite ? sprite.name : "none"; }
}
