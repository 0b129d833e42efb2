/*
 * Applies keyed bone scale to a skeleton at a given time. Keys are stored flat as triples of time,
 * x and y. Keyed values are multiplied by the bone's setup scale, then blended from the current
 * scale by alpha, so alpha 1 sets the value and alpha 0 leaves it unchanged.
 */
namespace Spine {
	public class ScaleTimeline : TranslateTimeline {
		public ScaleTimeline (int frameCount)
			: base(frameCount) {
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 3);
			float prevX = frames[frameIndex - 2];
			float prevY = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Linear progress from the previous key to the next. With keys at times 0 and 1 and
			// time 0.5, frameIndex is 3 and the argument is 1 - (-0.5 / -1) = 0.5, which the curve
			// of segment 0 then reshapes.
			float percent = GetCurvePercent(frameIndex / 3 - 1, 1 - (time - frameTime) / (frames[frameIndex - 3] - frameTime));

			bone.scaleX += (bone.data.scaleX * (prevX + (frames[frameIndex + 1] - prevX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (prevY + (frames[frameIndex + 2] - prevY) * percent) - bone.scaleY) * alpha;
		}

	}
}
