// Stand-in for the Spine runtime's CurveTimeline: the easing of each segment between two keyed frames.
namespace Spine {
	/// <summary>Nothing here sets a curve, so every segment is linear.</summary>
	public abstract class CurveTimeline {
		protected CurveTimeline (int frameCount) {
		}

		public float GetCurvePercent (int frameIndex, float percent) {
			return percent < 0 ? 0 : (percent > 1 ? 1 : percent);
		}
	}
}
