/*
 * Applies a track to a Skeleton between lastTime and time, collects events, weights the result by
 * alpha, and can clone itself.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LansaNex
{
	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);

		object MakeClone();
	}
}
