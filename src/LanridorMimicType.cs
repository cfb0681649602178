/// <summary>
/// The kind of object a LanridorObjectGenericKeyFrame was recorded from. No file names a kind.
/// </summary>
public enum LanridorMimicType
{
}
