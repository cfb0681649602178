using UnityEngine;

//a "VR test": the scene is seen through the terminal by casting a ray for every cell from the
//origin towards z; a hit is shaded by its distance. The test object (cube or goIndi) turns slowly and
//the label scrolls along the bottom edge

public class SHGUIrenderingtestbase : SHGUIappbase {

	public GameObject cube;
	public GameObject goIndi;
	public string label = string.Empty;

	const string shading = "█▓▒░";
	// The view's width at distance 1: the test object, 100 units ahead, fills about a third of the window.
	const float fieldOfView = 0.05f;

	SHGUIscrolltext labelView;

	public SHGUIrenderingtestbase(string title)
		: base(title, true)
	{
	}

	public override void Update()
	{
		base.Update();

		if (labelView == null && label.Length > 0)
			labelView = AddSubView(new SHGUIscrolltext(label + " ", 2, SHGUI.current.resolutionY - 2, 'z', SHGUI.current.resolutionX - 4)) as SHGUIscrolltext;
		GameObject target = (cube != null) ? cube : goIndi;
		if (target != null)
			target.transform.Rotate(new Vector3(10f, 20f, 0f) * Time.unscaledDeltaTime);
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		int resX = SHGUI.current.resolutionX;
		int resY = SHGUI.current.resolutionY;
		for (int i = 1; i < resX - 1; i++) {
			for (int j = 1; j < resY - 1; j++) {
				// rows count twice: a cell is about twice as tall as it is wide
				Vector3 direction = new Vector3((i - resX / 2f) / resX * fieldOfView, (resY / 2f - j) / resX * 2f * fieldOfView, 1f);
				RaycastHit hit;
				if (!Physics.Raycast(Vector3.zero, direction, out hit, 200f))
					continue;
				// nearer is denser: the object's surface, 99 to 101 units away, spans the four shades
				int shade = Mathf.Clamp((int)((hit.distance - 99f) * 2f), 0, shading.Length - 1);
				SHGUI.current.SetPixelFront(shading[shade], x + offx + i, y + offy + j, 'w');
			}
		}
		base.Redraw(offx, offy);
	}

	public override void Kill()
	{
		if (cube != null)
			Object.Destroy(cube);
		if (goIndi != null)
			Object.Destroy(goIndi);
		base.Kill();
	}
}
