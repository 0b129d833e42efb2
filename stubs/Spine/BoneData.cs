// Stand-in for the Spine runtime's BoneData: a bone's setup pose.
namespace Spine {
	public class BoneData {
		public float x, y, rotation, scaleX = 1, scaleY = 1, shearX, shearY;
	}
}
