// Stand-in for the Spine runtime's ExposedList<T>: a list whose backing array is public.
namespace Spine {
	public class ExposedList<T> {
		public T[] Items;

		public ExposedList (int capacity = 4) {
			Items = new T[capacity < 1 ? 1 : capacity];
		}
	}
}
