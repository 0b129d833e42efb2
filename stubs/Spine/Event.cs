// Stand-in for the Spine runtime's Event: an animation event fired by a timeline (only used as a type here).
namespace Spine {
	public class Event {
		public string name;
	}
}
