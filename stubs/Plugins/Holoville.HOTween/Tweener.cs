// Stand-in for the HOTween plug-in: a tween that moves named fields or properties of one target from their values at its start to the given ends.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : Tween
	{
		class PropTween
		{
			public string name;
			public object end;
			public object start;
			public FieldInfo field;
			public PropertyInfo property;
		}

		readonly object target;
		readonly EaseType easeType;
		readonly List<PropTween> props = new List<PropTween>();

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			easeType = parms.easeType;
			updateType = parms.updateType;
			autoKill = parms.autoKill;
			delay = parms.delay;
			onStart = parms.onStart;
			onUpdate = parms.onUpdate;
			onUpdateWParms = parms.onUpdateWParms;
			onUpdateParms = parms.onUpdateParms;
			onComplete = parms.onComplete;
			foreach (var prop in parms.props)
			{
				props.Add(new PropTween { name = prop.Key, end = prop.Value });
			}
		}

		protected override void Startup()
		{
			foreach (var prop in props)
			{
				for (var type = target.GetType(); type != null && prop.field == null && prop.property == null; type = type.BaseType)
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					prop.property = type.GetProperty(prop.name, flags);
					prop.field = prop.property == null ? type.GetField(prop.name, flags) : null;
				}
				if (prop.field == null && prop.property == null)
				{
					Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property " + prop.name);
					continue;
				}
				Type memberType = prop.field != null ? prop.field.FieldType : prop.property.PropertyType;
				if (prop.end is IConvertible && memberType.IsPrimitive)
				{
					prop.end = Convert.ChangeType(prop.end, memberType);
				}
				prop.start = prop.field != null ? prop.field.GetValue(target) : prop.property.GetValue(target, null);
			}
		}

		protected override void Apply(float position)
		{
			if (target is UnityEngine.Object unityObject && unityObject == null)
			{
				Kill();
				return;
			}
			float t = Easing.Evaluate(easeType, duration > 0f ? position / duration : 1f);
			foreach (var prop in props)
			{
				if (prop.field != null)
				{
					prop.field.SetValue(target, Lerp(prop.start, prop.end, t));
				}
				else if (prop.property != null)
				{
					prop.property.SetValue(target, Lerp(prop.start, prop.end, t), null);
				}
			}
		}

		/// <summary>
		/// Only these value types are blended; any other member keeps its start value until the end
		/// and then jumps, whereas HOTween picks a plug-in for each supported type, strings and
		/// paths among them.
		/// </summary>
		static object Lerp(object from, object to, float t)
		{
			switch (from)
			{
				case float f:
					return f + ((float)to - f) * t;
				case int i:
					return (int)Math.Round(i + ((int)to - i) * t);
				case Vector2 v:
					return v + ((Vector2)to - v) * t;
				case Vector3 v:
					return v + ((Vector3)to - v) * t;
				case Vector4 v:
					return v + ((Vector4)to - v) * t;
				case Color c:
					var d = (Color)to;
					return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
				case Rect r:
					var e = (Rect)to;
					return new Rect(r.x + (e.x - r.x) * t, r.y + (e.y - r.y) * t, r.width + (e.width - r.width) * t, r.height + (e.height - r.height) * t);
				case Quaternion q:
					return Slerp(q, (Quaternion)to, t);
				default:
					return t >= 1f ? to : from;
			}
		}

		// Turns along the shorter way round at an even speed; eases that overshoot (Back, Elastic) turn past the end.
		static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			double sign = dot < 0.0 ? -1.0 : 1.0;
			dot = Math.Min(Math.Abs(dot), 1.0);
			double theta = Math.Acos(dot);
			double wa = 1.0 - t;
			double wb = t;
			if (theta > 0.001)
			{
				wa = Math.Sin((1.0 - t) * theta) / Math.Sin(theta);
				wb = Math.Sin(t * theta) / Math.Sin(theta);
			}
			wb *= sign;
			return new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
		}
	}
}
