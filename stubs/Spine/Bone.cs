// Stand-in for the Spine runtime's Bone: a bone's current local pose, starting at its setup pose.
namespace Spine {
	public class Bone {
		public BoneData data;
		public float x, y, rotation, scaleX, scaleY, shearX, shearY;

		public Bone (BoneData data) {
			this.data = data;
			x = data.x; y = data.y; rotation = data.rotation;
			scaleX = data.scaleX; scaleY = data.scaleY; shearX = data.shearX; shearY = data.shearY;
		}
	}
}
