// Stand-in for the Spine runtime's TranslateTimeline: keys a bone as frames [time, x, y]; the
// timelines that extend it say what x and y do to the bone.
namespace Spine {
	public abstract class TranslateTimeline : CurveTimeline {
		public int boneIndex;
		public float[] frames;

		public TranslateTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount * 3];
		}

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
	}
}
