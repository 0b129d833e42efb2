// Stand-in for the Spine runtime's Animation: only the frame search that timelines use.
namespace Spine {
	public class Animation {
		/// <summary>values holds frames of step floats, time first. Returns the index in values of the
		/// first frame whose time is greater than target (values.Length if none).</summary>
		public static int binarySearch (float[] values, float target, int step) {
			int low = 0, high = values.Length / step;
			while (low < high) {
				int mid = (low + high) / 2;
				if (values[mid * step] > target) high = mid; else low = mid + 1;
			}
			return low * step;
		}
	}
}
