/*
 * Draws text with a glow made of five text particles, all sharing the same colour, duration and
 * delay. The particles sit in a row at X, X±len and X±2·len, where len is the text length. The
 * plain text is added as a subview only once the delay has run out. The chained setters pass each
 * effect setting on to every particle.
 */
using UnityEngine;
using System.Collections.Generic;

public class SHGUIglowtext : SHGUIview {

	public SHGUItext text;
	public List<SHGUItextparticle> particles;
	float delay;

	public SHGUIglowtext(string Text, int X, int Y, char Col, float time, float delay = 0)
	{
		Init();

		particles = new List<SHGUItextparticle>();

		particles.Add(AddSubView(new SHGUItextparticle(Text,X,Y,Col,time,delay)) as SHGUItextparticle);
		// With the text "HI" at X 10, the copies start at 10, 8, 6, 12 and 14.
		particles.Add(AddSubView(new SHGUItextparticle(Text,X-(Text.Length*1),Y,Col,time,delay)) as SHGUItextparticle);
		particles.Add(AddSubView(new SHGUItextparticle(Text,X-(Text.Length*2),Y,Col,time,delay)) as SHGUItextparticle);
		particles.Add(AddSubView(new SHGUItextparticle(Text,X+(Text.Length*1),Y,Col,time,delay)) as SHGUItextparticle);
		particles.Add(AddSubView(new SHGUItextparticle(Text,X+(Text.Length*2),Y,Col,time,delay)) as SHGUItextparticle);

		// The plain text is built here but is added as a subview later, in Update.
		text = new SHGUItext(Text,X,Y,Col,false);
		
		this.delay = delay;
	}

	public override void Update ()
	{
		delay -= Time.unscaledDeltaTime;

		// True only on the frame when delay first drops below zero, so the text is added once;
		// with the default delay of 0 that is the first frame.
		if (delay  < 0 && (delay+Time.unscaledDeltaTime)>=0) {
			AddSubView(text);
		}

		base.Update ();
	}

	public SHGUIglowtext SetEffectStartUp(int start)
	{
		for (int i = 0; i < particles.Count; i++) {
			particles[i].SetEffectStartUp(start);
		}
		return this;
	}

	public SHGUIglowtext SetEffectStartDown(int start)
	{
		for (int i = 0; i < particles.Count; i++) {
			particles[i].SetEffectStartDown(start);
		}
		return this;
	}

	public SHGUIglowtext SetEffectSizeUp(int size)
	{
		for (int i = 0; i < particles.Count; i++) {
			particles[i].SetEffectSizeUp(size);
		}
		return this;
	}

	public SHGUIglowtext SetEffectSizeDown(int size)
	{
		for (int i = 0; i < particles.Count; i++) {
			particles[i].SetEffectSizeDown(size);
		}
		return this;
	}

	public SHGUIglowtext SetDrawOnlyOnBlack(bool v)
	{
		for (int i = 0; i < particles.Count; i++) {
			particles[i].SetDrawOnlyOnBlack(v);
		}
		return this;
	}

	public SHGUIglowtext SetHighIntensity()
	{
		// High intensity here is a fixed value of 0.5 passed to SetIntensity.
		return SetIntensity(0.5f);
	}

	public SHGUIglowtext SetIntensity(float v)
	{
		for (int i = 0; i < particles.Count; i++) {
			particles[i].SetIntensity(v);
		}
		return this;
	}
}
