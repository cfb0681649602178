namespace SUPERHOTSPY.Models
{
    /// <summary>
    /// One attempt at a level, as AnalProbe sends it to analytics.
    /// </summary>
    public class LevelPlaythroughPoint
    {
        public string LevelName;
        public int AttemptNumber;
        public float AttemptGametime;
        public float AttemptRealtime;
        public bool AttemptSuccessful;
        public bool FinishedBefore;
        public float FPSAverage;
        public float X;
        public float Y;
        public float Z;
        public float FacingRotation;
        public float KillerX;
        public float KillerY;
        public float KillerZ;
    }
}
