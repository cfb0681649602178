// Stand-in for the HOTween plug-in: tweens played one after another; it waits until Restart.
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		public Sequence(SequenceParms parms)
		{
			autoKill = parms.autoKill;
			updateType = parms.updateType;
		}

		/// <summary>
		/// Only appending is offered; HOTween's Sequence also has Insert, Prepend and
		/// AppendInterval.
		/// </summary>
		public void Append(Tween tween)
		{
			HOTween.Remove(tween);
			items.Add(new KeyValuePair<float, Tween>(duration, tween));
			duration += tween.delay + tween.duration;
		}

		internal override void Reset()
		{
			foreach (var item in items)
			{
				item.Value.Reset();
			}
			base.Reset();
		}

		protected override void Startup()
		{
		}

		protected override void Apply(float position)
		{
			foreach (var item in items)
			{
				float local = position - item.Key - item.Value.delay;
				if (local >= 0f && !item.Value.isComplete)
				{
					item.Value.Seek(local);
				}
			}
		}
	}
}
