/*
 * Places effect components on bare objects in an empty scene, advances frames and checks the
 * transform, light, text or sprite values they leave behind. Effect creates each object and puts
 * it at a local position. Frames steps the scene and samples one value after each frame. Rises
 * checks that a sampled series climbs again at least once. Any error the game logs during the
 * stepped frames fails the test once the samples are collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : Fresh
{
	/// <summary>
	/// Creates a new object named after the component type, adds the component and puts it at the
	/// given local position, which defaults to the origin.
	/// </summary>
	static T Effect<T>(Vector3 position = default) where T : Component
	{
		T effect = new GameObject(typeof(T).Name).AddComponent<T>();
		effect.transform.localPosition = position;
		return effect;
	}

	/// <summary>Runs frames, giving what see reads after each.</summary>
	static List<float> Frames(int count, Func<float> see)
	{
		// Each frame is run before it is sampled, so index 0 holds the value after the first
		// frame.
		List<float> seen = new List<float>();
		for (int i = 0; i < count; i++) {
			SceneRunner.Frame();
			seen.Add(see());
		}
		// Errors are checked once, after all frames have run, so an error in any one frame still
		// fails the test.
		Assert.Empty(SceneRunner.errors);
		return seen;
	}

	static bool Rises(List<float> values)
	{
		// Pairs each value with the next one and reports whether any later value is larger. For
		// example, [3, 2, 2.5] gives the pairs (3,2) and (2,2.5), and the second pair makes it
		// true. An empty or one-value list gives false.
		return values.Zip(values.Skip(1), (a, b) => b > a).Any(r => r);
	}

	[Fact]
	public void TurningEffectsTurnByFrameOrBySecond()
	{
		Run("load Empty");
		Transform rot = Effect<Rot>().transform, rot1 = Effect<Rot1>().transform, rot2 = Effect<Rot2>().transform, rotate = Effect<Rotate>().transform;
		// After 12 frames, Rot has turned 2° per frame, Rot1 4° per frame and Rotate 12° in total.
		// Rot2 has not moved until the 13th frame puts it at 180°.
		Frames(12, () => 0f);
		Assert.Equal(24f, rot.localEulerAngles.y, 3);
		Assert.Equal(48f, rot1.localEulerAngles.y, 3);
		Assert.Equal(12f, rotate.localEulerAngles.y, 3);
		Assert.Equal(0f, rot2.localEulerAngles.y);
		Frames(1, () => 0f);
		Assert.Equal(180f, rot2.localEulerAngles.y);
	}

	[Fact]
	public void TorchesFlickerDownAndBack()
	{
		Run("load Empty");
		Light torch = Effect<Torch>().GetComponent<Light>(), torch2 = Effect<Torch2>().GetComponent<Light>();
		List<float> first = Frames(30, () => torch.intensity);
		// The first frame takes 4/30 off the starting intensity of 4.
		Assert.Equal(4f - 4f / 30f, first[0], 3);
		// The intensity stays between 4 and 4·(1 − 0.2 − 1/30), with 0.01 of slack, and it must
		// recover at least once.
		Assert.True(first.Min() >= 4f - 4f * (0.2f + 1f / 30f) - 0.01f && first.Max() <= 4f && Rises(first));
		// Torch2 has already run the first 30 frames alongside Torch, so these samples continue
		// its cycle.
		List<float> second = Frames(60, () => torch2.intensity);
		Assert.True(second.Min() >= 1f - 0.5f * (1.2f + 1f / 30f) - 0.01f && second.Max() <= 1f && Rises(second));
	}

	[Fact]
	public void BlinkShowsAndHidesAndBreathScalesBackAndForth()
	{
		Run("load Empty");
		Text text = Effect<Text>();
		Blink blink = text.gameObject.AddComponent<Blink>();
		// Blink's target is a non-public instance field, so it is set through reflection to point
		// at the Text on the same object.
		typeof(Blink).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(blink, text);
		List<float> shown = Frames(45, () => text.enabled ? 1f : 0f);
		// Samples frames 15, 33 and 45: shown, hidden, shown.
		Assert.Equal(new[] { 1f, 0f, 1f }, new[] { shown[14], shown[32], shown[44] });

		Transform breath = Effect<Breath>().transform;
		List<float> heights = new List<float>();
		// The lambda records the height as a side effect and returns the width, so a single
		// 120-frame run yields both series.
		List<float> widths = Frames(120, () => {
			heights.Add(breath.localScale.y);
			return breath.localScale.x;
		});
		Assert.Equal(0.95f, widths.Min(), 2);
		Assert.Equal(1.05f, heights.Max(), 2);
		Assert.True(Rises(widths));
	}

	[Fact]
	public void DaggerDriftsLeftAndWrapsTo18()
	{
		Run("load Empty");
		Transform dagger = Effect<DagBehaivior>(new Vector3(0.5f, 2f, 0f)).transform;
		List<float> xs = Frames(30, () => dagger.localPosition.x);
		// The per-frame step must lie between 0.8/30 and 1.15/30, with 0.001 of slack.
		float step = xs[0] - xs[1];
		Assert.InRange(step, 0.8f / 30f - 0.001f, 1.15f / 30f + 0.001f);
		// Starting at x 0.5 and moving left, the dagger must wrap within 30 frames and land on
		// exactly 18, while y stays at 2.
		Assert.Contains(18f, xs);
		Assert.Equal(2f, dagger.localPosition.y);
	}

	[Fact]
	public void TheHeaderSwellsOnAHealAndSettlesBack()
	{
		Run("load Empty");
		UIHeaderController header = Effect<UIHeaderController>();
		// Heal sets the scale to 1.1 at once, and 12 frames bring it back to exactly one.
		header.Heal();
		Assert.Equal(1.1f, header.transform.localScale.x, 3);
		Frames(12, () => 0f);
		Assert.Equal(Vector3.one, header.transform.localScale);
	}

	[Fact]
	public void EventSpritesShowTheirCharacterAndReact()
	{
		Run("load Empty");
		EventController character = EventController.Load("Character");
		character.SetParam(5);
		// SetParam picks the sprite of the controller's single child, so a parameter of 5 shows
		// character_5.
		Assert.Equal("character_5", character.transform.Cast<Transform>().Single().GetComponent<SpriteRenderer>().sprite.name);

		MonsterEventController monster = (MonsterEventController)EventController.Load("Monster");
		SpriteRenderer sprite = monster.transform.Cast<Transform>().Single().GetComponent<SpriteRenderer>();
		monster.SetParam(3);
		Assert.Equal("character_3", sprite.sprite.name);
		monster.Damage();
		// After Damage, the red channel starts above 0.8 and is exactly 0.35 after 12 frames.
		List<float> reds = Frames(12, () => sprite.color.r);
		Assert.True(reds[0] > 0.8f && reds.Last() == 0.35f);
		// Attack stretches the child's x scale to 1.5, and 12 frames restore it to one.
		monster.Attack();
		Assert.Equal(1.5f, sprite.transform.localScale.x);
		Frames(12, () => 0f);
		Assert.Equal(Vector3.one, sprite.transform.localScale);
	}

	[Fact]
	public void TheSummonButtonShowsTheWeekdaysItem()
	{
		Register();
		Run("load Town");
		// Indexed by DayOfWeek, where Sunday is 0. Wednesday (3) therefore expects items_408.
		int[] ids = { 411, 409, 403, 408, 410, 409, 411 };
		Assert.Equal("items_" + ids[(int)DateTime.Now.DayOfWeek], Object("SummonButton").GetComponent<Image>().sprite.name);
	}
}
