// Stand-in for the Spine runtime's CurveTimeline: the easing of each segment between two keyed frames.
namespace Spine {
	/// <summary>Segment i runs from frame i to frame i + 1 and is linear, stepped or a cubic bezier
	/// from (0,0) to (1,1). A bezier is kept as Samples - 1 inner points (x, y) of the cubic, taken at
	/// even steps of its parameter; a percent is mapped through the polyline they make.</summary>
	public abstract class CurveTimeline {
		const int Linear = 0, Stepped = 1, Bezier = 2, Samples = 10, Size = 1 + (Samples - 1) * 2;
		float[] curves; // Per segment: type, then the bezier's inner points.

		protected CurveTimeline (int frameCount) {
			curves = new float[(frameCount > 1 ? frameCount - 1 : 0) * Size];
		}

		public void SetLinear (int frameIndex) {
			curves[frameIndex * Size] = Linear;
		}

		public void SetStepped (int frameIndex) {
			curves[frameIndex * Size] = Stepped;
		}

		/// <summary>Control points (cx1, cy1) and (cx2, cy2) of a cubic from (0,0) to (1,1); x values in 0..1.</summary>
		public void SetCurve (int frameIndex, float cx1, float cy1, float cx2, float cy2) {
			int i = frameIndex * Size;
			curves[i++] = Bezier;
			for (int s = 1; s < Samples; s++) {
				float t = (float)s / Samples, u = 1 - t, a = 3 * u * u * t, b = 3 * u * t * t, c = t * t * t;
				curves[i++] = a * cx1 + b * cx2 + c;
				curves[i++] = a * cy1 + b * cy2 + c;
			}
		}

		public float GetCurvePercent (int frameIndex, float percent) {
			percent = percent < 0 ? 0 : (percent > 1 ? 1 : percent);
			int i = frameIndex * Size;
			float type = curves[i];
			if (type == Linear) return percent;
			if (type == Stepped) return 0;
			float px = 0, py = 0;
			for (int end = i + Size, j = i + 1; j <= end; j += 2) {
				float x = j < end ? curves[j] : 1, y = j < end ? curves[j + 1] : 1;
				if (x >= percent) return x == px ? y : py + (y - py) * (percent - px) / (x - px);
				px = x; py = y;
			}
			return 1;
		}
	}
}
