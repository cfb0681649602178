/*
 * A view tree is driven from its root by three recursive passes: FadeUpdate moves each fade,
 * passes the resolved fade speeds down and drops children whose remove flag is set. Update and
 * Redraw then skip any view already marked for removal. Kill and shouldCloseOnClick only start a
 * fade-out, and the view leaves its parent's list on a later FadeUpdate. Update and the input
 * handlers loop over a copy of the children, so a child may add or remove views during the call.
 */
using System.Collections.Generic;
using UnityEngine;

//base of every view drawn by SHGUI: a position, child views drawn relative to it, and a fade
//that goes 0->1 after the view is added and 1->0 after Kill, when the view is removed

public class SHGUIview {

	/// <summary>
	/// Shared by all views, so ids are unique across the tree and the first view made gets 1.
	/// </summary>
	static int lastId;

	public int id;

	public int x, y;

	public char color = 'w';

	/// <summary>
	/// Subclasses show each cell when Random.value &lt; fade, so at 0 or below nothing is drawn and
	/// at 1 everything is.
	/// </summary>
	public float fade;
	public bool fadingIn = true;
	public bool fadingOut;
	/// <summary>
	/// Once set, the parent's next FadeUpdate takes this view out of its children.
	/// </summary>
	public bool remove;
	public bool hidden;

	//speeds below 0 mean "not set": the view then uses the speed handed down by its parent
	public float overrideFadeInSpeed = -1f;
	public float overrideFadeOutSpeed = -1f;
	/// <summary>
	/// When set, this child fades at the default speed 1 (or its own overrides) instead of the
	/// speeds its parent resolved.
	/// </summary>
	public bool DisregardParentsFadeSpeeds;

	public bool dontDrawViewsBelow = true;
	public bool allowCursorDraw = true;
	public bool interactable = true;
	public bool UpdateOnlyWhenVisible;
	public bool shouldCloseOnClick;

	public SHGUIview parent;
	public List<SHGUIview> children = new List<SHGUIview>();

	/// <summary>
	/// Starts at 0, so the first FixedUpdater call returns true.
	/// </summary>
	float fixedUpdateTimer;

	//fade per second at speed 1
	const float fadeSpeed = 4f;

	public SHGUIview()
	{
		id = ++lastId;
	}

	/// <summary>
	/// Subclass constructors call this to start a fresh fade-in from 0.
	/// </summary>
	public void Init()
	{
		fade = 0f;
		fadingIn = true;
		fadingOut = false;
		remove = false;
	}

	public SHGUIview AddSubView(SHGUIview view)
	{
		view.parent = this;
		children.Add(view);
		return view;
	}

	public SHGUIview AddSubViewBottom(SHGUIview view)
	{
		view.parent = this;
		// Index 0 is drawn first and gets input first.
		children.Insert(0, view);
		return view;
	}

	public void RemoveView(SHGUIview view)
	{
		children.Remove(view);
	}

	public SHGUIview SetCursorDraw(bool allow)
	{
		allowCursorDraw = allow;
		return this;
	}

	public virtual SHGUIview SetColor(char color)
	{
		this.color = color;
		return this;
	}

	public SHGUIview SetColorRecursive(char color)
	{
		SetColor(color);
		for (int i = 0; i < children.Count; i++) {
			children[i].SetColorRecursive(color);
		}
		return this;
	}

	//sets the fade at once; below 0 the fade-in takes longer, as a delay
	public void PunchIn(float fade = 1f)
	{
		// Example: PunchIn(-1) at speed 1 rises 4 per second, so the view stays invisible for 0.25
		// s, then takes another 0.25 s to reach 1.
		this.fade = fade;
	}

	public void ForceFadeRecursive(float fade)
	{
		this.fade = fade;
		for (int i = 0; i < children.Count; i++) {
			children[i].ForceFadeRecursive(fade);
		}
	}

	public virtual void OnEnter()
	{
	}

	public virtual void Kill()
	{
		// Only marks the subtree; the fade-out in FadeUpdate does the removal.
		fadingOut = true;
		fadingIn = false;
		for (int i = 0; i < children.Count; i++) {
			children[i].Kill();
		}
	}

	public virtual void KillWithoutChildren()
	{
		fadingOut = true;
		fadingIn = false;
	}

	public void KillInstant()
	{
		fadingOut = true;
		fadingIn = false;
		// The fade is skipped, but the children are not marked.
		fade = 0f;
		remove = true;
	}

	public virtual void FadeUpdate(float inSpeedMulti = 1, float outSpeedMulti = 1)
	{
		// Example: overrideFadeInSpeed 0.5 gives 4 × 0.5 = 2 fade per second, so 0.5 s from 0 to
		// 1, and children get 0.5 as well.
		float inSpeed = (overrideFadeInSpeed >= 0f) ? overrideFadeInSpeed : inSpeedMulti;
		float outSpeed = (overrideFadeOutSpeed >= 0f) ? overrideFadeOutSpeed : outSpeedMulti;

		if (fadingOut) {
			fade -= Time.unscaledDeltaTime * fadeSpeed * outSpeed;
			if (fade <= 0f) {
				fade = 0f;
				remove = true;
			}
		} else if (fade < 1f) {
			fade = Mathf.Min(1f, fade + Time.unscaledDeltaTime * fadeSpeed * inSpeed);
		}
		fadingIn = !fadingOut && fade < 1f;

		for (int i = 0; i < children.Count; i++) {
			SHGUIview child = children[i];
			if (child.DisregardParentsFadeSpeeds)
				child.FadeUpdate();
			else
				child.FadeUpdate(inSpeed, outSpeed);
		}
		// Runs after the children's own FadeUpdate, so a child that reached 0 just now is dropped
		// in the same call.
		children.RemoveAll(c => c.remove);
	}

	public virtual void Update()
	{
		if (UpdateOnlyWhenVisible && hidden)
			return;

		List<SHGUIview> list = new List<SHGUIview>(children);
		for (int i = 0; i < list.Count; i++) {
			if (!list[i].remove)
				list[i].Update();
		}
	}

	//true once every interval seconds, for views that animate in fixed steps
	public bool FixedUpdater(float interval)
	{
		fixedUpdateTimer -= Time.unscaledDeltaTime;
		// The timer is reset to interval, not added to, so a long frame still yields one true and
		// the extra time is lost.
		if (fixedUpdateTimer > 0f)
			return false;
		fixedUpdateTimer = interval;
		return true;
	}

	public virtual void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		for (int i = 0; i < children.Count; i++) {
			if (!children[i].remove)
				children[i].Redraw(x + offx, y + offy);
		}
	}

	public virtual void ReactToInputKeyboard(SHGUIinput key)
	{
		List<SHGUIview> list = new List<SHGUIview>(children);
		for (int i = 0; i < list.Count; i++) {
			if (list[i].interactable && !list[i].fadingOut)
				list[i].ReactToInputKeyboard(key);
		}
	}

	public virtual void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		// Kill also marks the children fadingOut, so the loop below then passes them no input.
		if (clicked && shouldCloseOnClick && !fadingOut)
			Kill();

		List<SHGUIview> list = new List<SHGUIview>(children);
		for (int i = 0; i < list.Count; i++) {
			if (list[i].interactable && !list[i].fadingOut)
				list[i].ReactToInputMouse(x, y, clicked, scroll);
		}
	}
}
