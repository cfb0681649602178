/*
 * Lets a formatter serialize a Quaternion by writing its x, y, z and w as floats, and rebuilds it
 * by reading those four named values back.
 */
using System.Runtime.Serialization;
using UnityEngine;

sealed class QuaternionSerializationSurrogate : ISerializationSurrogate
{
  public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
  {
      Quaternion q = (Quaternion)obj;
      info.AddValue("x", q.x);
      info.AddValue("y", q.y);
      info.AddValue("z", q.z);
      info.AddValue("w", q.w);
  }
 
  public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
  {
      Quaternion q = (Quaternion)obj;
      q.x = (float)info.GetValue("x", typeof(float));
      q.y = (float)info.GetValue("y", typeof(float));
      q.z = (float)info.GetValue("z", typeof(float));
      q.w = (float)info.GetValue("w", typeof(float));
      // Quaternion is a struct, so q is an unboxed copy. The filled copy must be reboxed and
      // returned, because the returned object is the one the formatter uses.
      obj = q;
      return obj; 
  }
}
