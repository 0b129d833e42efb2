// Stand-in for the Spine runtime's ExposedList<T>: a growable list whose backing array is public.
namespace Spine {
	public class ExposedList<T> {
		public T[] Items;
		public int Count;

		public ExposedList (int capacity = 4) {
			Items = new T[capacity < 1 ? 1 : capacity];
		}

		public void Add (T item) {
			if (Count == Items.Length) System.Array.Resize(ref Items, Items.Length * 2);
			Items[Count++] = item;
		}
	}
}
