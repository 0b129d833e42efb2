// Stand-in for the Spine runtime's TranslateTimeline: keys a bone's position as frames [time, x, y].
namespace Spine {
	/// <summary>Keyed x and y are offsets added to the bone's setup position; alpha mixes from the
	/// current pose (0) to the keyed pose (1).</summary>
	public class TranslateTimeline : CurveTimeline {
		public int boneIndex;
		public float[] frames;

		public TranslateTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount * 3];
		}

		public void SetFrame (int frameIndex, float time, float x, float y) {
			frameIndex *= 3;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = x;
			frames[frameIndex + 2] = y;
		}

		public virtual void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Before the first frame.
			Bone bone = skeleton.bones.Items[boneIndex];
			float x, y;
			if (time >= frames[frames.Length - 3]) { // After the last frame.
				x = frames[frames.Length - 2];
				y = frames[frames.Length - 1];
			} else {
				int next = Animation.binarySearch(frames, time, 3);
				float prevTime = frames[next - 3];
				float percent = GetCurvePercent(next / 3 - 1, (time - prevTime) / (frames[next] - prevTime));
				x = frames[next - 2] + (frames[next + 1] - frames[next - 2]) * percent;
				y = frames[next - 1] + (frames[next + 2] - frames[next - 1]) * percent;
			}
			bone.x += (bone.data.x + x - bone.x) * alpha;
			bone.y += (bone.data.y + y - bone.y) * alpha;
		}
	}
}
