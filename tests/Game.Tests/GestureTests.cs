/*
 * Drives tutorial triggers, the cheat code and the Z gesture with simulated swipes and taps, then
 * checks time scale, instruction text, level unlocks and gesture flags. TutorialScene builds the
 * HUD text and pause button and puts a tutorial trigger in the runner's path. Strokes turns a
 * short stroke string into swipes from the screen centre.
 */
using UnityEngine;
using Xunit;

public class GestureTests : PlayfieldTest
{
	// Strokes from the screen's centre: U, DL, D, R, or T for a tap.
	static void Strokes(string sStrokes)
	{
		// Every stroke starts at this centre, so only direction and length differ; DL's (-106,
		// -106) is about 150 long like the others (106 × √2 ≈ 150).
		Vector2 c = new Vector2(480, 320);
		foreach (string s in sStrokes.Split(' '))
		{
			// Any other token, such as T, gives a zero offset, which the cheat-code theory uses as
			// a tap.
			Vector2 d = s == "U" ? new Vector2(0, 150) : s == "D" ? new Vector2(0, -150) : s == "R" ? new Vector2(150, 0) : s == "DL" ? new Vector2(-106, -106) : Vector2.zero;
			Swipe(c, c + d);
		}
	}

	// The HUD's instruction text and pause button, and a tutorial trigger of that mode at x = 3 before the running player.
	static TextMesh TutorialScene(Tutorials.eTutorials eMode, out GameObject tut)
	{
		GameObject gui = Make("HUD");
		// The tag and this nesting are the only link from the trigger to the instruction text;
		// nothing here hands the TextMesh to Tutorials.
		gui.tag = "GUICamera";
		Transform panel = Make("LifeMeterPanel", Make("PanelManager", gui.transform).transform).transform;
		TextMesh text = Make("Instructions", panel).AddComponent<TextMesh>();
		Make("Backdrop", text.transform);
		Make("PauseButton").AddComponent<UIButton>();
		tut = Trigger("Tutorial", 3);
		Make("Arrow", tut.transform).AddComponent<MeshRenderer>();
		Add<Tutorials>(tut, t => t.TutorialMode = eMode);
		return text;
	}

	[Fact]
	public void J24_Tutorials_JumpTriggerPausesWithInstructionUntilSwipedThenJumps()
	{
		GameObject tut;
		TextMesh text = TutorialScene(Tutorials.eTutorials.eTutorials_MoveJump, out tut);
		UIButton pause = GameObject.Find("PauseButton").GetComponent<UIButton>();
		AIScript ai = Runner();
		Frames(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(text.gameObject.active);
		Assert.Equal("Swipe to upper right \n to jump", text.text);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, pause.controlState);
		// A 106 by 106 drag up and to the right of centre, the diagonal the jump instruction asks
		// for.
		Swipe(new Vector2(480, 320), new Vector2(586, 426));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(text.gameObject.active);
		Frames(5);
		Assert.True(ai.transform.position.y > 2.5f);
		// A destroyed UnityEngine object tests false, so this checks that the trigger removed
		// itself.
		Assert.False(tut);
	}

	// Reached on the ground, the swing tutorial still shows its instruction and waits for its tap.
	[Fact]
	public void Tutorials_AttachTriggerReachedOnTheGroundShowsItsInstruction()
	{
		GameObject tut;
		TextMesh text = TutorialScene(Tutorials.eTutorials.eTutorials_Attach, out tut);
		Runner();
		Frames(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Zorro will swing from a nearby object \n Touch Zorro to continue", text.text);
		Tap(new Vector2(480, 320));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(tut);
	}

	[Fact]
	public void J25_CheatCode_FiveStrokeZUnlocksEveryLevel()
	{
		DataManager dm = BootGame();
		Make("CheatCode").AddComponent<CheatCode>();
		Frames(1);
		Assert.False(dm.UnLockLevelSelect(DataManager.eScene.eLevel2));
		Strokes("U DL U D U");
		Assert.True(dm.UnLockLevelSelect(DataManager.eScene.eLevel5));
	}

	/// <summary>
	/// In the first case R breaks the pattern after U DL, and the U D U left over is not a whole
	/// pattern, so level 5 stays locked; in the second the tap is ignored and the five strokes
	/// still match.
	/// </summary>
	[Theory]
	[InlineData("U DL R U D U", false)]
	[InlineData("U T DL U D U", true)]
	public void CheatCode_WrongStrokeStartsThePatternOver_TapDoesNot(string sStrokes, bool bUnlocked)
	{
		DataManager dm = BootGame();
		Make("CheatCode").AddComponent<CheatCode>();
		Frames(1);
		Strokes(sStrokes);
		Assert.Equal(bUnlocked, dm.UnLockLevelSelect(DataManager.eScene.eLevel5));
	}

	[Fact]
	public void J30_ZSwipe_TracingTheFourPointsInOrderSetsZorro()
	{
		zSwipe z = Make("Z").AddComponent<zSwipe>();
		Frames(1);
		Trace(Z);
		Assert.True(z.zorro);
	}

	// Digits index the Z's points; a space lifts the finger. Neither zSwipe nor a poster's TheSwipe takes it.
	[Theory]
	[InlineData("01 123")]
	[InlineData("0213")]
	[InlineData("123")]
	public void LiftedSkippedOrOffStartTrace_IsNoZ(string sTrace)
	{
		BootGame();
		zSwipe z = Make("Z").AddComponent<zSwipe>();
		Make("PauseButton").AddComponent<UIButton>();
		AIScript ai = MakePlayer(Vector3.zero);
		Frames(1);
		// Touching the poster pauses the game, which is why the time scale is still 0 at the end.
		Make("Poster").AddComponent<PosterScript>().TriggerOnTriggerEnter(ai.collider);
		Frames(1);
		foreach (string s in sTrace.Split(' '))
		{
			Trace(System.Array.ConvertAll(s.ToCharArray(), ch => Z[ch - '0']));
		}
		// Only a trace that begins on point 0 marks the gesture as started; "123" never does.
		Assert.Equal(sTrace[0] == '0', z.started);
		Assert.False(z.zorro);
		Assert.Equal(0f, Time.timeScale);
	}
}
