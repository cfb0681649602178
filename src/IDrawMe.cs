using UnityEngine;

/// <summary>
/// Something that draws itself into a box on the screen at a font size (TextWindow).
/// </summary>
public interface IDrawMe
{
    void Display(Rect boundingBox, int fontSize);
}
