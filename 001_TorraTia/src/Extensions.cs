/*
 * Adds a nullable DateTime conversion to local time that passes null through unchanged.
 */
using System;

namespace TorraTia
{
	public static class Extensions
	{
		public static DateTime? ToLocalTime(this DateTime? val)
        {
			if (val.HasValue)
				return val.Value.ToLocalTime();
			return null;
        }
	}
}
