// Stand-in for the Spine runtime's Event: only named as a type in the timelines' Apply.
namespace Spine {
	public class Event {
	}
}
