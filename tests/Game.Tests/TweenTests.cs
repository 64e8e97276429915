using System;
using UnityEngine;
using Xunit;

// iTween as the game's scripts use it: tweens run by the frame loop, each callback fired once its tween's time has passed.
public class TweenTests : GameTest
{
	// CombineAnimation chains its steps by method name (SendMessage): scale from 1.4 back to 1 (0.4 s), then to 1.2
	// after a 0.4 s delay (0.3 s), back to 1 (0.3 s), then a fade to transparent (0.15 s): 1.55 s in all.
	[Fact]
	public void CombineAnimationStepsFollowEachOtherAfterTheirTimes()
	{
		GameObject go = new GameObject("Combine");
		Renderer renderer = go.AddComponent<MeshRenderer>();
		go.AddComponent<CombineAnimation>().comeIn();
		Assert.Equal(1.4f, go.transform.localScale.x);

		float peak = 0f, fadedAt = -1f;
		for (int i = 0; i < 200 && fadedAt < 0; i++)
		{
			Host.Step();
			if (Time.time < 0.4f) Assert.True(go.transform.localScale.x > 1f);
			else peak = Math.Max(peak, go.transform.localScale.x);
			if (renderer.material.color.a == 0f) fadedAt = Time.time;
		}
		Assert.InRange(fadedAt, 1.55f, 1.75f);
		Assert.Equal(1.2f, peak, 3);
		Assert.Equal(Vector3.one, go.transform.localScale);
	}

	// HpSpan's delegates: onupdate gets the tweened value; the fade-in's oncomplete starts the fade-out, whose oncomplete
	// destroys the span once 0.05 s + 0.5 s have passed.
	[Fact]
	public void HpSpanFadesInThenOutThenGoes()
	{
		GameObject go = new GameObject("HpSpan");
		HpSpan span = go.AddComponent<HpSpan>();
		span.span_9Sprite = go.AddComponent<tk2dSlicedSprite>();
		span.Play(new GameObject("Bar").transform, Vector3.zero, 80f);
		Assert.Equal(80f, span.span_9Sprite.dimensions.x);

		Host.StepUntil(() => span.span_9Sprite.color.a == 0.9f, 10);
		Assert.Equal(new Color(1, 1, 1, 0.9f), span.span_9Sprite.color);
		Assert.True(Host.StepUntil(() => go == null, 100));
		Assert.InRange(Time.time, 0.55f, 0.65f);
		Assert.Equal(new Color(0, 0, 0, 0), span.span_9Sprite.color);
	}
}
