// Stand-in for the Spine runtime's BoneData: a bone's setup scale and shear.
namespace Spine {
	public class BoneData {
		public float scaleX = 1, scaleY = 1, shearX, shearY;
	}
}
