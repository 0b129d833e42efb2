// Stand-in for the Spine runtime's Skeleton: holds the bones that timelines pose by index.
namespace Spine {
	public class Skeleton {
		public ExposedList<Bone> bones = new ExposedList<Bone>();
	}
}
