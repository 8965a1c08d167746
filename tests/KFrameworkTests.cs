/*
 * Checks the K framework by calling Runtime.Frame directly; each frame advances Time by
 * Runtime.frameDelta, 1/30 s unless changed, which sets the frame counts below. Recorder.log is
 * static and shared, so each test clears it first. Objects left in Runtime run in later tests'
 * frames, which is why the scene test destroys its scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The K framework's rules, run in this test's own copy of the engine.</summary>
public class KFrameworkTests
{
	public enum Step { FIRST, SECOND }

	public class Scene : KScene<Step>
	{
	}

	public class Recorder : KState<Step>
	{
		public static readonly List<string> log = new List<string>();

		public override void KInitialize() { log.Add(name + " init"); }
		public override void KOnEnable() { log.Add(name + " enable"); }
		public override void KOnDisable() { log.Add(name + " disable"); }
		public override void KUpdate() { log.Add(name + " update"); }
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Runtime.Frame();
		}
	}

	[Fact]
	public void TheSceneInitializesEveryStateInOrderThenRunsOnlyTheCurrentOne()
	{
		Recorder.log.Clear();
		Scene scene = new GameObject("scene").AddComponent<Scene>();
		scene.states.Add(Build.Add<Recorder>("first", scene.transform));
		scene.states.Add(Build.Add<Recorder>("second", scene.transform));
		Frames(1);
		Assert.Equal(new[] { "first init", "second init", "first enable", "first update" }, Recorder.log);

		Recorder.log.Clear();
		// The repeated change to the state already current adds nothing: the log holds one disable
		// and one enable.
		scene.ChangeToState(Step.SECOND);
		scene.ChangeToState(Step.SECOND);
		Frames(1);
		Assert.Equal(new[] { "first disable", "second enable", "second update" }, Recorder.log);
		UnityEngine.Object.Destroy(scene.gameObject);
		Frames(1);
	}

	[Fact]
	public void ATweenEndsExactlyOnItsTargetThenFinishesOnce_StopAndPauseHoldIt()
	{
		Vector3 last = Vector3.zero;
		int finished = 0;
		KTween.Vector3To(Vector3.zero, new Vector3(1.234f, 5, 0), 0.1f, KTweenEase.BOUNCE_OUT, v => last = v).onFinished += () => finished++;
		Vector3 stopped = Vector3.zero;
		KTweenNodule stop = KTween.Vector3To(Vector3.zero, Vector3.one, 0.1f, KTweenEase.LINEAR, v => stopped = v);
		stop.onFinished += () => finished += 10;
		stop.Stop();
		Color paused = Color.white;
		KTweenNodule pause = KTween.ColorTo(Color.white, new Color(0, 0, 0, 0), 0.1f, KTweenEase.LINEAR, c => paused = c);
		pause.Pause();
		Assert.Equal(Vector3.zero, last);

		// At 1/30 s a frame, four frames pass 0.133 s, beyond the 0.1 s tweens; the first lands
		// exactly on its target and finishes once, while the stopped and paused ones stay put.
		Frames(4);
		Assert.True(last.x == 1.234f && last.y == 5f);
		Assert.Equal(1, finished);
		Assert.Equal(Vector3.zero, stopped);
		Assert.True(pause.paused);
		Assert.Equal(Color.white, paused);

		pause.Resume();
		Frames(4);
		Assert.Equal(new Color(0, 0, 0, 0), paused);
	}

	[Fact]
	public void ATimerFiresOnceWhenItsTimeHasPassed()
	{
		int fired = 0;
		KTimer.WaitSeconds(0.1f, () => fired++);
		// Two frames are 0.067 s, short of 0.1 s; five more reach 0.233 s, and the callback has
		// still run only once.
		Frames(2);
		Assert.Equal(0, fired);
		Frames(5);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void EveryEaseCurveRunsFromZeroToOne()
	{
		foreach (KTweenEase ease in Enum.GetValues(typeof(KTweenEase)))
		{
			Assert.True(Math.Abs(KTween.Ease(ease, 0)) < 1e-3, ease + " at 0");
			Assert.True(Math.Abs(KTween.Ease(ease, 1) - 1) < 1e-3, ease + " at 1");
		}
	}

	[Fact]
	public void ACustomButtonPassesItsNameWhenNguiSendsTheClick()
	{
		CustomButton button = Build.Button("okButton", null);
		string clicked = null;
		button.onClick += n => clicked = n;
		button.gameObject.SendMessage("OnClick");
		Assert.Equal("okButton", clicked);
	}

	[Fact]
	public void ASingletonLivesWithinItsSceneAndIsMadeAnewAfterALoad_TimersEndWithTheScene()
	{
		// An empty builder makes LoadLevel(0) clear the scene and build nothing; the frame's end
		// then destroys the singleton, which compares equal to null afterward.
		Runtime.levelBuilder = level => { };
		int fired = 0;
		KTimer.WaitSeconds(0.1f, () => fired++);
		PlayerInfo info = PlayerInfo.instance;
		Assert.Same(info, PlayerInfo.instance);
		Application.LoadLevel(0);
		Frames(1);
		Assert.True(info == null);
		Assert.NotSame(info, PlayerInfo.instance);
		// Six frames, 0.2 s, pass the timer's 0.1 s, yet it never fires because it ended with the
		// scene.
		Frames(5);
		Assert.Equal(0, fired);
	}
}
