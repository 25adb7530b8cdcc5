/*
 * Plays gestures and app messages through Host and checks the boxes' rotations and scales and
 * ScreenControl's fields afterwards. One test steps TouchController alone on the stub engine,
 * calling Engine.Clear first because the stub's objects, input and time are static.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>ScreenControl, TouchController and MouseController.</summary>
public class GestureTests
{
	/// <summary>
	/// These are turns of about 34.5 degrees (cos 17.25° ≈ 0.955, sin ≈ 0.296): TurnedLeft about
	/// the y axis in the negative sense, TiltedUp about the x axis.
	/// </summary>
	const string TurnedLeft = "(0.000, -0.296, 0.000, 0.955)";
	const string TiltedUp = "(0.296, 0.000, 0.000, 0.955)";

	[Fact]
	public void A_drag_turns_every_box_then_with_synchronous_off_only_the_hit_one_and_the_single_box()
	{
		Host host = Play.Paired();
		// While synchronous is on, one drag turns both boxes alike.
		Play.Run(host, "Camera Display 0", "touch moved 1440 540 100 0");
		Assert.Equal(TurnedLeft, host.Transform("Box").rotation.ToString());
		Assert.Equal(TurnedLeft, host.Transform("Box2").rotation.ToString());

		// After Reset 0 turns synchronous off, a drag at x 480 selects Box2 and turns it and
		// SingleBox, while Box stays at identity.
		Play.Run(host, "Camera setSingleBytes " + Play.Split, "Control Reset 0", "touch moved 480 540 0 100");
		Assert.Equal(2, host.Get<ScreenControl>("Control").selected);
		Assert.Equal(Play.Identity, host.Transform("Box").rotation.ToString());
		Assert.Equal(TiltedUp, host.Transform("Box2").rotation.ToString());
		Assert.Equal(TiltedUp, host.Transform("SingleBox").rotation.ToString());
	}

	[Fact]
	public void A_pinch_scales_by_at_most_0_15_a_step_and_dis_stays_within_its_bounds()
	{
		Host host = Play.Paired();
		ScreenControl control = host.Get<ScreenControl>("Control");
		// The finger span doubles, from about 141 to 283 pixels, yet the scale only reaches 1.15,
		// the cap of one step.
		Play.Run(host, "pinch began 100 100 200 200", "pinch moved 100 100 300 300");
		Assert.Equal(1.15, host.Transform("Box").localScale.x, 3);
		Assert.Equal(50.15, control.dis, 3);

		// dis is set just inside each bound so that one step would cross it, and it ends clamped
		// at 90 going out and at 30 coming in.
		control.dis = 89.95f;
		Play.Run(host, "pinch moved 100 100 400 400");
		Assert.Equal(90, control.dis);
		control.dis = 30.05f;
		Play.Run(host, "pinch moved 100 100 101 101");
		Assert.Equal(30, control.dis);
	}

	[Fact]
	public void TurnOff_ignores_gestures_for_0_3_seconds()
	{
		Host host = Play.Paired();
		// During the 0.3 s after TurnOff, neither the drag nor the pinch changes Box; after wait
		// 0.3 the same drag turns it.
		Play.Run(host, "Control TurnOff", "touch moved 1440 540 100 0", "pinch began 100 100 200 200", "pinch moved 100 100 300 300");
		Assert.Equal(Play.Identity, host.Transform("Box").rotation.ToString());
		Assert.Equal(1, host.Transform("Box").localScale.x);
		Play.Run(host, "wait 0.3", "touch moved 1440 540 100 0");
		Assert.Equal(TurnedLeft, host.Transform("Box").rotation.ToString());
	}

	[Fact]
	public void Reset_sets_synchronous_and_puts_each_box_back_in_its_cached_pose()
	{
		Host host = Play.Paired();
		// Reset 2 turns synchronous off and restores Box2's cached pose despite the earlier drag
		// and pinch, and Reset 1 turns synchronous back on.
		Play.Run(host, "Camera Display 0", "touch moved 1440 540 100 0", "pinch began 100 100 200 200", "pinch moved 100 100 300 300", "Control Reset 2");
		Assert.False(host.Get<ScreenControl>("Control").synchronous);
		Assert.Equal(Play.Identity, host.Transform("Box2").rotation.ToString());
		Assert.Equal("(1.00, 0.50, 1.00)", host.Transform("Box2").localScale.ToString());
		Assert.Equal("(-2.57, 0.00, 5.00)", host.Transform("Box2").position.ToString());
		Play.Run(host, "Control Reset 1");
		Assert.True(host.Get<ScreenControl>("Control").synchronous);
	}

	[Fact]
	public void TouchController_reports_begin_move_end_and_the_pinch_change_every_frame()
	{
		Engine.Clear();
		List<string> calls = new List<string>();
		new GameObject("Touch").AddComponent<TouchController>().Init(p => calls.Add("begin " + p), (p, d) => calls.Add("move " + d), s => calls.Add("scale " + s), () => calls.Add("update"), p => calls.Add("end " + p));
		Vector2 at = new Vector2(10, 20);
		Frame(new Touch { phase = TouchPhase.Began, position = at });
		Frame(new Touch { phase = TouchPhase.Moved, position = at, deltaPosition = new Vector2(100, 50) });
		Frame(new Touch { phase = TouchPhase.Ended, position = at });
		Frame(new Touch { phase = TouchPhase.Stationary }, new Touch { phase = TouchPhase.Began, position = new Vector2(30, 40) });
		Frame(new Touch { phase = TouchPhase.Moved }, new Touch { phase = TouchPhase.Moved, position = new Vector2(60, 80) });
		// With one touch, the begin, move or end call comes before update, and the delta (100, 50)
		// arrives as (2, 1), a fiftieth. The first frame with two touches gives only update; in
		// the next the span goes from 50 to 100 and scale receives 1.
		Assert.Equal(new[] { "begin (10.00, 20.00)", "update", "move (2.00, 1.00)", "update", "end (10.00, 20.00)", "update", "update", "scale 1", "update" }, calls);
	}

	static void Frame(params Touch[] touches)
	{
		// EndFrame inside Step clears the touches, so each call supplies exactly one frame of
		// input.
		Input.touches = touches;
		Engine.Step();
	}

	[Fact]
	public void Without_a_touch_screen_the_mouse_turns_while_pressed_and_the_wheel_scales()
	{
		Host host = Play.Paired(mouse: true);
		Assert.Null(host.Get<TouchController>("Control"));
		// Moving the mouse with no button down leaves Box unturned.
		Play.Run(host, "mouse drag 1440 540 2 0");
		Assert.Equal(Play.Identity, host.Transform("Box").rotation.ToString());
		// Only the drag between down and up turns Box, giving the same TurnedLeft as one touch
		// drag. The wheel's 0.3 then gives a scale of 1.09.
		Play.Run(host, "mouse down 1440 540", "mouse drag 1440 540 2 0", "mouse up 1440 540", "mouse drag 1440 540 2 0", "wheel 0.3");
		Assert.Equal(TurnedLeft, host.Transform("Box").rotation.ToString());
		Assert.Equal(1.09, host.Transform("Box").localScale.x, 3);
	}
}
