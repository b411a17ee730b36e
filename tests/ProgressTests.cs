/*
 * Checks the progress model: what completing or failing a level does to experience, tiers and the
 * loaded scene, how the level map draws done, open and locked levels, and how tutorial dialogue
 * and the experience sheet behave. Scenes load through the hook set in GameTest, and several
 * checks follow a load call directly, with no Step between.
 */
using Gamelogic.Grids;
using Tordara.Grids;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest {
	[Fact]
	public void CompletingALevelRecordsItRaisesTiersAndOpensTheMap() {
		// With the current level at 0, completing adds 3300 experience, marks level 0 and leaves
		// the tiers at 4, 2, 2 and 0, then loads the map, which offers level 1.
		ApplicationModel.completeLevel(3300);
		Assert.Equal(3300, ApplicationModel.currentExperience);
		Assert.True(ApplicationModel.isLevelComplete(0));
		Assert.Equal(new[] { 4, 2, 2, 0 }, new[] { ApplicationModel.shieldLevel, ApplicationModel.collectorLevel, ApplicationModel.atomizerLevel, ApplicationModel.piercerLevel });
		Assert.Equal("ld31_level", Application.loadedLevelName);
		Assert.NotNull(Find<LevelCell>("1"));
	}

	[Fact]
	public void FailingGrantsExperienceButMarksNothing() {
		ApplicationModel.setCurrentLevel(2);
		// Failing level 2 still grants experience, raising the piercer tier to 1, but marks no
		// level and returns to the map; loadCurrentLevel then loads level2 again.
		ApplicationModel.failLevel(15000);
		Assert.Equal(1, ApplicationModel.piercerLevel);
		Assert.DoesNotContain(true, ApplicationModel.levelsCompleted);
		Assert.Equal("ld31_level", Application.loadedLevelName);
		ApplicationModel.loadCurrentLevel();
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Fact]
	public void LevelMapShowsTheDoneTheOpenAndRemovesTheLocked() {
		ApplicationModel.levelsCompleted[0] = true;
		Application.LoadLevel("ld31_level");
		SpriteRenderer done = Find<LevelCell>("0").SpriteRenderer, open = Find<LevelCell>("1").SpriteRenderer;
		Assert.Equal("Sun", done.sprite.name);
		Assert.Equal(ExampleUtils.Colors[2], done.color);
		Assert.Equal("HexCircleEmpty", open.sprite.name);
		Assert.Equal(ExampleUtils.Colors[3], open.color);
		Assert.Null(Find<LevelCell>("2"));

		// Level 0 is done, level 1 is open, and locked level 2 is absent from the map; clicking
		// the open cell selects its level and loads its scene.
		Find<LevelCell>("1").SendMessage("OnClick");
		Assert.Equal(1, ApplicationModel.currentLevel);
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void ALaterCompletedLevelShowsItsOwnColour() {
		ApplicationModel.levelsCompleted[0] = ApplicationModel.levelsCompleted[1] = true;
		Application.LoadLevel("ld31_level");
		// A completed level other than 0 gets the HexCircle sprite and colour 1, not level 0's
		// Sun.
		SpriteRenderer one = Find<LevelCell>("1").SpriteRenderer;
		Assert.Equal("HexCircle", one.sprite.name);
		Assert.Equal(ExampleUtils.Colors[1], one.color);
	}

	[Fact]
	public void TutorialDialogueRunsOnceThenLoadsItsLevel() {
		Application.LoadLevel("intro");
		Step(1);
		// The dialogue starts after one frame, in the intro scene. Ending it records dialog 0 and
		// loads level0, and the intro Dialog object is still found afterwards.
		Assert.Equal((int?)0, Dialoguer.CurrentDialogue);
		Assert.Equal("intro", Application.loadedLevelName);

		Dialoguer.EndDialogue();
		Assert.True(ApplicationModel.dialogsCompleted[0]);
		Assert.Equal("level0", Application.loadedLevelName);
		Assert.NotNull(Find<Dialog>("intro"));
	}

	[Fact]
	public void ACompletedDialogueLoadsItsLevelAtOnce() {
		// A recorded dialogue is skipped, and its level loads on the first frame.
		ApplicationModel.completeDialog(0);
		Application.LoadLevel("intro");
		Step(1);
		Assert.Null(Dialoguer.CurrentDialogue);
		Assert.Equal("level0", Application.loadedLevelName);
	}

	[Fact]
	public void ExperienceScreenShowsExperienceAndTogglesTheSheet() {
		ApplicationModel.currentExperience = 1234;
		Application.LoadLevel("ld31_level");
		Step(1);
		Assert.Equal("1234", Find<ConstructionExpUI>("experience").guiText.text);
		ConstructionExpSheet sheet = Find<ConstructionExpSheet>("sheet button");
		Assert.False(sheet.expSheet.renderer.enabled);
		// Each mouse down toggles the sheet's renderer.
		sheet.SendMessage("OnMouseDown");
		Assert.True(sheet.expSheet.renderer.enabled);
		sheet.SendMessage("OnMouseDown");
		Assert.False(sheet.expSheet.renderer.enabled);
	}
}
