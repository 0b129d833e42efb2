/*
 * Applies keyed bone shear to a skeleton at a given time, using the translate timeline's layout of
 * time, x and y triples. Unlike scale, keyed shear is added to the setup shear rather than
 * multiplied by it. The result is then blended from the current shear by alpha, so alpha 1 sets it
 * and alpha 0 leaves it.
 */
namespace Spine {
	public class ShearTimeline : TranslateTimeline {
		public ShearTimeline (int frameCount)
			: base(frameCount) {
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			// Past the last key, the final x and y are held rather than extrapolated.
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.shearX += (bone.data.shearX + frames[frames.Length - 2] - bone.shearX) * alpha;
				bone.shearY += (bone.data.shearY + frames[frames.Length - 1] - bone.shearY) * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 3);
			float prevX = frames[frameIndex - 2];
			float prevY = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			float percent = GetCurvePercent(frameIndex / 3 - 1, 1 - (time - frameTime) / (frames[frameIndex - 3] - frameTime));

			bone.shearX += (bone.data.shearX + (prevX + (frames[frameIndex + 1] - prevX) * percent) - bone.shearX) * alpha;
			bone.shearY += (bone.data.shearY + (prevY + (frames[frameIndex + 2] - prevY) * percent) - bone.shearY) * alpha;
		}

	}

	
}
