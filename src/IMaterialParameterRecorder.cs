// A component whose animated material values go into the replay's keyframes.
public interface IMaterialParameterRecorder
{
	void RecordMaterialValue(LanridorObjectGenericKeyFrame keyFrame);
}
