// Stand-in for the Spine runtime's Bone: a bone's current local scale and shear, and its setup pose.
namespace Spine {
	public class Bone {
		public BoneData data;
		public float scaleX, scaleY, shearX, shearY;
	}
}
