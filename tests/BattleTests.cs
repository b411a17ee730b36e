/*
 * Drives the battle pieces through scripted frames and checks positions, health, sprites and
 * spawned objects against values built on an enemy speed of 3.3 per frame. Each test stages the
 * scene, places cells and enemies through the Program helpers, wires prefabs onto public fields,
 * then advances with Step and inspects the result. Where a check sits on either side of a single
 * Step, it pins down the frame on which a contact, death or removal happens.
 */
using System.Linq;
using Gamelogic.Grids;
using Tordara.Grids;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A hex cell sits 52 to the right of the heart; enemies start on that line and head for the heart.
public class BattleTests : GameTest {
	/// <summary>
	/// The base constructor has already reset the engine and progress, so each test stages the same
	/// scene from an empty start.
	/// </summary>
	public BattleTests() { Program.Stage(); }

	static T Enemy<T>(string action, float distance) where T : MonoBehaviour, new() { return Program.Enemy<T>("enemy", action, 0, distance); }

	static IEnemyMovable Mover(Component enemy) { return (IEnemyMovable)enemy.GetComponent(typeof(IEnemyMovable)); }

	[Fact]
	public void EnemyMovesTowardItsTargetBySpeedAndIncreaseSpeedMultipliesIt() {
		GameObject go = new GameObject("enemy");
		go.transform.localPosition = new Vector3(100, 0, 0);
		EnemyMovement movement = go.AddComponent<EnemyMovement>();
		Step(2);
		// With no target set, the enemy moves 3.3 per frame toward lower x: two frames take it
		// from 100 to 93.4.
		Assert.Equal(100 - 2 * 3.3, go.transform.position.x, 3);
		movement.increaseSpeed(2);
		Step(1);
		// increaseSpeed multiplies: 3.3 times 2 is 6.6, so one more frame takes x from 93.4 to
		// 86.8.
		Assert.Equal(6.6, movement.Speed, 3);
		Assert.Equal(100 - 4 * 3.3, go.transform.position.x, 3);
		movement.TargetPosition = new Vector3(85, 0, 0);
		// At 6.6 per frame, two steps would overshoot to 73.6, so ending at exactly 85 shows that
		// movement stops on the target.
		Step(2);
		Assert.Equal(85, go.transform.position.x, 3);
	}

	[Fact]
	public void HexCellShowsDamageFramesThenDiesAndStopsTouching() {
		GameCell hex = Program.Cell<GameCell>("hex", "Hex", 0, 52);
		// Each damage point advances the sprite by one frame once the next Step runs; five points
		// take health from 6 to 1 and the frame to 5.
		for(int frame = 1; frame <= 5; frame++) {
			hex.takeDamage(1);
			Step(1);
			Assert.Equal(frame, hex.FrameIndex);
		}
		hex.takeDamage(1);
		// The sixth point takes effect only when a frame runs, so the sprite stays visible until
		// that Step.
		Assert.True(hex.SpriteRenderer.enabled);
		Step(1);
		Assert.True(hex.Dead);
		Assert.False(hex.SpriteRenderer.enabled);

		// An attacking enemy placed right on the dead cell is still alive a frame later, so a dead
		// cell no longer collides.
		EnemyBehaviour enemy = Enemy<EnemyBehaviour>("attack", 52);
		enemy.collisionEffect = Program.effect;
		Step(1);
		Assert.True(enemy);
	}

	[Fact]
	public void HealingStopsAtFullThree() {
		GameCell hex = Program.Cell<GameCell>("hex", "Hex", 0, 52);
		// From the starting 6, four heals of one end at 9, so the last heal is dropped at the cap.
		for(int i = 0; i < 4; i++) { hex.healDamage(1); }
		Step(1);
		Assert.Equal(9, hex.Health);
		Assert.Equal(8, hex.FrameIndex);
	}

	[Fact]
	public void HeartAtZeroBroadcastsDefeat() {
		int defeats = 0;
		Messenger.AddListener("defeatEvent", () => defeats++);
		GameCell heart = Program.Cell<GameCell>("heart", "HexHeart", 0, 0);
		// Six points take the heart from 6 to 0; it broadcasts defeatEvent once and, unlike a hex,
		// is not marked dead.
		for(int i = 0; i < 6; i++) { heart.takeDamage(1); }
		Step(1);
		Assert.Equal(1, defeats);
		Assert.False(heart.Dead);
	}

	/// <summary>
	/// Each enemy lands on its cell in the first frame. Health starts at 6, so 5 means one point of
	/// damage and 7 one point of healing, and pierce leaves a hex untouched. A negative red marks
	/// the case with no damage text; otherwise one text reading 1 appears in that red.
	/// </summary>
	[Theory]
	[InlineData("attack", "Hex", 5, 0.99215686f)]
	[InlineData("heal", "Hex", 7, 0.29803922f)]
	[InlineData("pierce", "Hex", 6, -1f)]
	[InlineData("pierce", "HexHeart", 5, 0.99215686f)]
	[InlineData("healpierce", "HexHeart", 7, 0.29803922f)]
	public void ContactActsOnTheCellAndShowsAOne(string action, string tag, int health, float red) {
		GameCell cell = Program.Cell<GameCell>("cell", tag, 0, tag == "Hex" ? 52 : 0);
		EnemyBehaviour enemy = Enemy<EnemyBehaviour>(action, cell.transform.position.x);
		enemy.collisionEffect = Program.effect;
		enemy.damageText = Program.damageText;
		Step(1);
		Assert.Equal(health, cell.Health);
		DamageText[] texts = All<DamageText>();
		Assert.Equal(red < 0 ? 0 : 1, texts.Length);
		if(red >= 0) {
			Assert.Equal("1", texts[0].guiText.text);
			Assert.Equal(red, texts[0].color.r, 4);
		}
	}

	[Fact]
	public void DamageTextRisesKeepsItsDepthFadesAndGoes() {
		// The text starts at (0.5, 0.5) at depth 2. Over 30 frames it rises 0.025, keeps its z and
		// drops to about 2/3 alpha, and it is gone by frame 95.
		GameObject text = (GameObject)Object.Instantiate(Program.damageText, new Vector3(0.5f, 0.5f, 2f), Quaternion.identity);
		Step(30);
		Assert.Equal(0.525, text.transform.position.y, 4);
		Assert.Equal(2f, text.transform.position.z);
		Assert.Equal(2 / 3.0, text.guiText.material.color.a, 2);
		Step(65);
		Assert.False(text);
	}

	[Fact]
	public void EnemyLeavesOneEffectOnTouchingACellAndGoesAtItsTarget() {
		Program.Cell<GameCell>("hex", "Hex", 0, 52);
		EnemyBehaviour enemy = Enemy<EnemyBehaviour>("attack", 100);
		enemy.collisionEffect = Program.effect;
		enemy.damageText = Program.damageText;
		// The hex is met between frames 3 and 4, at x 90.1 and 86.8, so the effect appears only on
		// the fourth frame, together with the enemy's removal.
		Step(3);
		Assert.Equal(0, Count("collision effect(Clone)"));
		Step(1);
		Assert.False(enemy);
		Assert.Equal(1, Count("collision effect(Clone)"));

		// This enemy's target sits two 3.3 steps from its start, so reaching its target without
		// touching a cell also removes it.
		EnemyBehaviour lost = Program.Enemy<EnemyBehaviour>("lost", "attack", 180, 300);
		Mover(lost).TargetPosition = new Vector3(-300 + 2 * 3.3f, 0, 0);
		Step(2);
		Assert.False(lost);
	}

	[Fact]
	public void RedirectedEnemyStopsAtItsTargetAndGoesWhereTheNextClickPoints() {
		EnemyDerpBehaviour derp = Enemy<EnemyDerpBehaviour>("heal", 100);
		IEnemyMovable mover = Mover(derp);
		// The target 6.6 ahead is reached in two frames, after which this enemy stays in place
		// with speed 0 instead of being removed.
		mover.TargetPosition = new Vector3(100 - 2 * 3.3f, 0, 0);
		Step(3);
		Assert.Equal(0f, mover.Speed);

		Input.mousePosition = new Vector3(768, 220, 0);
		Input.PressMouseButton(0);
		Step(1);
		// A click before the enemy is selected changes nothing. OnMouseUp selects it, and the next
		// click sets the target to the point under the mouse, here (200, -100, 0), with a speed of
		// 0.1.
		Assert.Equal(0f, mover.Speed);
		derp.SendMessage("OnMouseUp");
		Input.PressMouseButton(0);
		Step(1);
		Assert.Equal(new Vector3(200, -100, 0), mover.TargetPosition);
		Assert.Equal(0.1f, mover.Speed);
	}

	[Fact]
	public void GravityEnemySpinsAndLeavesAWellThatRunsOut() {
		Program.Cell<GameCell>("hex", "Hex", 0, 52);
		EnemyGravityBehaviour gravity = Enemy<EnemyGravityBehaviour>("attack", 100);
		gravity.collisionEffect = Program.effect;
		gravity.damageText = Program.damageText;
		gravity.gravityWell = Program.well;
		Step(3);
		// Rotation grows by 1.5 degrees per frame, so it is 4.5 after three frames.
		Assert.Equal(4.5, gravity.transform.eulerAngles.z, 3);
		Step(1);
		Assert.False(gravity);
		Assert.Single(All<GravityWell>());
		// The well outlasts 175 frames after the enemy dies and is gone within the next 10, so it
		// lives between about 2.9 and 3.1 seconds at 60 frames per second.
		Step(175);
		Assert.Single(All<GravityWell>());
		Step(10);
		Assert.Empty(All<GravityWell>());
	}

	[Fact]
	public void GravityEnemyLeavesOneWellAtItsTarget() {
		EnemyGravityBehaviour gravity = Enemy<EnemyGravityBehaviour>("attack", 100);
		gravity.gravityWell = Program.well;
		// The target at 95 is reached on the second frame, and 28 more frames still leave a single
		// well, so the well is dropped only once.
		Mover(gravity).TargetPosition = new Vector3(95, 0, 0);
		Step(30);
		Assert.Single(All<GravityWell>());
	}

	[Fact]
	public void ExplodingEnemyCountsDownInItsColourGrowsAndExplodesOnce() {
		Program.Cell<GameCell>("hex", "Hex", 0, 52);
		EnemyNovaBehaviour nova = Enemy<EnemyNovaBehaviour>("pierce", 100);
		nova.collisionEffect = Program.effect;
		nova.damageText = Program.damageText;
		nova.explosionRadius = 40;
		// Four frames bring the enemy within reach of the hex at 52, where it halts instead of
		// dying.
		Step(4);
		Assert.Equal(0f, Mover(nova).Speed);
		Step(70);
		DamageText[] texts = All<DamageText>();
		// The countdown texts read 2 and then 1, in the enemy's sprite colour; the check relies on
		// FindObjectsOfType returning them in that order.
		Assert.Equal(new[] { "2", "1" }, texts.Select(t => t.guiText.text));
		Assert.All(texts, t => Assert.Equal(nova.GetComponent<SpriteRenderer>().color, t.color));
		// The collider still has its starting radius of 10. Fifteen frames later it has grown to
		// the explosionRadius of 40, and ten more frames remove the enemy, leaving one effect.
		Assert.Equal(10f, nova.GetComponent<SphereCollider>().radius);
		Step(15);
		Assert.Equal(40f, nova.GetComponent<SphereCollider>().radius);
		Step(10);
		Assert.False(nova);
		Assert.Equal(1, Count("collision effect(Clone)"));
	}

	[Fact]
	public void ClickedExplodingEnemyExplodesAtOnce() {
		EnemyNovaBehaviour nova = Enemy<EnemyNovaBehaviour>("pierce", 300);
		nova.collisionEffect = Program.effect;
		Step(1);
		// A click sets off the explosion on the next frame, even though no cell is near.
		nova.SendMessage("OnMouseUp");
		Step(1);
		Assert.False(nova);
		Assert.Equal(1, Count("collision effect(Clone)"));
	}

	[Fact]
	public void PiercingEnemyPassesAHexAndGoesAtTheHeart() {
		GameCell heart = Program.Cell<GameCell>("heart", "HexHeart", 0, 0);
		GameCell hex = Program.Cell<GameCell>("hex", "Hex", 0, 52);
		EnemyPierceBehaviour pierce = Enemy<EnemyPierceBehaviour>("pierce", 100);
		pierce.collisionEffect = Program.effect;
		pierce.damageText = Program.damageText;
		// At 3.3 per frame the enemy passes the hex untouched and is still alive at x 37.3 after
		// 19 frames. On frame 20, at x 34, it reaches the heart, takes one point from it and is
		// removed.
		Step(19);
		Assert.True(pierce);
		Assert.Equal(6, hex.Health);
		Step(1);
		Assert.False(pierce);
		Assert.Equal(5, heart.Health);
	}

	[Fact]
	public void TurretFiresAtItsTargetAndTheRangeSpherePicksANewOne() {
		int clicks = 0;
		Messenger.AddListener("enableClicks", () => clicks++);
		TurretCell turret = Program.Cell<TurretCell>("turret", "Hex", 0, 52);
		turret.turretProjectile = Program.projectile;
		turret.rangeSpherePrefab = Program.rangeSphere;
		// Within 32 frames the turret has fired exactly one projectile, which moves like an enemy
		// toward (102, 50, 0).
		Step(32);
		Assert.Equal(new Vector3(102, 50, 0), Mover(All<EnemyMovement>().Single()).TargetPosition);

		turret.SendMessage("OnDoubleClick");
		Step(1);
		// The range sphere instance takes the turret's range as its scale, while the prefab keeps
		// scale 1.
		Assert.Equal(turret.range, All<RangeSphere>().Single().transform.localScale.x);
		Assert.Equal(1f, Program.rangeSphere.transform.localScale.x);
		Input.mousePosition = new Vector3(768, 220, 0);
		// A click while the sphere is open removes it and sends enableClicks once. The next
		// projectile then heads for (200, -100, 0), the same point this mouse position gives the
		// redirect test.
		Input.PressMouseButton(0);
		Step(1);
		Assert.Empty(All<RangeSphere>());
		Assert.Equal(1, clicks);
		Step(30);
		Assert.Equal(new Vector3(200, -100, 0), Mover(All<EnemyMovement>().Last()).TargetPosition);
	}

	[Fact]
	public void TurretShowsItsDamageAndOnceDeadStopsFiring() {
		TurretCell turret = Program.Cell<TurretCell>("turret", "Hex", 0, 52);
		turret.turretProjectile = Program.projectile;
		turret.takeDamage(1);
		Step(1);
		Assert.Equal(1, turret.FrameIndex);
		for(int i = 0; i < 5; i++) { turret.takeDamage(1); }
		// Six points kill the turret. Over 40 frames, more than the 32 a live turret needs to
		// fire, it shows no sprite and fires nothing.
		Step(40);
		Assert.False(turret.SpriteRenderer.enabled);
		Assert.Empty(All<EnemyMovement>());
	}

	[Fact]
	public void WheelMovesTheCameraTowardAClampedDistance() {
		CameraControl control = All<CameraControl>().Single();
		Input.SetAxis("Mouse ScrollWheel", 1);
		Step(1);
		// One wheel unit sets the distance to -42.5, while the camera's z has only started to
		// follow and stays between -50 and -49. A push to -1000 is kept as given, and a push the
		// other way is held at -10.
		Assert.Equal(-42.5f, control.distance);
		Assert.InRange(control.transform.localPosition.z, -50f, -49f);
		Input.SetAxis("Mouse ScrollWheel", -1000);
		Step(1);
		Assert.Equal(-1000f, control.distance);
		Input.SetAxis("Mouse ScrollWheel", 1000);
		Step(1);
		Assert.Equal(-10f, control.distance);
	}

	[Fact]
	public void TriangleGridFillsOneTileAtATimeAndDamageClearsFive() {
		TriGrid grid = Program.Grid(0, 0);
		// A 0.05 s fade lasts three frames. After the first frame builds the tiles, four more
		// frames make one tile fully opaque, and 54 tiles at that pace fit within the 240 frames
		// that follow.
		grid.fadeTime = 0.05f;
		Step(1);
		SpriteCell[] tiles = All<SpriteCell>().Where(c => c.transform.parent == grid.root.transform).ToArray();
		Assert.Equal(54, tiles.Length);
		Assert.Equal(54, tiles.Select(t => t.transform.localPosition).Distinct().Count());
		Assert.All(tiles, t => Assert.Equal(0f, t.Color.a));
		Step(4);
		Assert.Equal(1, tiles.Count(t => t.Color.a == 1));
		Step(4 * 60);
		Assert.All(tiles, t => Assert.Equal(1f, t.Color.a));
		// damage clears five tiles at once, without a Step.
		grid.damage();
		Assert.Equal(49, tiles.Count(t => t.Color.a == 1));
	}
}
