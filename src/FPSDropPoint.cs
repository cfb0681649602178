namespace SUPERHOTSPY.Models
{
    /// <summary>
    /// The frame rate measured at one place and moment of a level, as HUDFPS reports it.
    /// </summary>
    public class FPSDropPoint
    {
        public string LevelName;
        public float FPS;
        public float AttemptGametime;
        public float AttemptRealtime;
        public float X;
        public float Y;
        public float Z;
        public float FacingRotation;
    }
}
