/*
 * Builds the supported resolutions larger than 1024×768, drops duplicates by their string form and
 * sorts the rest by width, then height. The result and matching labels are kept in static fields.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;

public static class mScreen  {
	static string[] resPresentation;
	static Resolution[] availResolutions;

	public static Resolution[] GetAvailableResolutions()
	{
		// The comparisons are strict, so 1024-wide or 768-high modes are excluded, and so is
		// 1280×720.
		IEnumerable<Resolution> resolutions = from r in Screen.resolutions where r.width > 1024 && r.height > 768 select r;

		var unique = new Dictionary<string,Resolution>();
		foreach ( Resolution r in resolutions ) {
			// Resolutions with the same string collapse into one entry, and the last one seen is
			// kept.
			unique[ r.ToString() ] = r;           
		}

		List<string> sorted = unique.Keys.ToList();
		sorted.Sort((a, b) => {
			int byWidth = unique[a].width.CompareTo(unique[b].width);
			if (byWidth != 0)
				return byWidth;
			return unique[a].height.CompareTo(unique[b].height);
		});
		availResolutions = new Resolution[sorted.Count];
		resPresentation = new string[sorted.Count];

		for (int i = 0; i < sorted.Count; ++i) {
			resPresentation[i] = sorted[i];
			availResolutions[i] = unique[sorted[i]];
		}

		return availResolutions;
	}
}
