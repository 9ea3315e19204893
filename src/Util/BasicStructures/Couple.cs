/*
 * Holds a read-only pair of same-typed values with value equality, where equal pairs match
 * position by position and hash alike.
 */
namespace EvsaZa.Util.BasicStructures {
	//--------------------------------------------------------------------------------

	public class Couple<T> {

		#region member variables

		private readonly T _FirstValue;
		private readonly T _SecondValue;

		public T FirstValue { get { return _FirstValue; } }

		public T SecondValue { get { return _SecondValue; } }

		#endregion

		public Couple(T value1, T value2) {
			this._FirstValue = value1;
			this._SecondValue = value2;
		}

		public override string ToString() {
			return string.Format("Couple: ('{0}';'{1}')", FirstValue, SecondValue);
		}

		public bool Equals(Couple<T> other) {
			if (ReferenceEquals(null, other)) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			// Static object.Equals treats two nulls as equal; order matters, so (a,b) differs from
			// (b,a).
			return Equals(other._FirstValue, _FirstValue) && Equals(other._SecondValue, _SecondValue);
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// Exact type match: a derived-class instance never equals a base Couple.
			if (obj.GetType() != GetType()) {
				return false;
			}
			return Equals((Couple<T>)obj);
		}

		public override int GetHashCode() {
			unchecked {
				// Null positions hash as 0; the 397 factor keeps swapped pairs from usually
				// colliding, and unchecked lets overflow wrap.
				return ((_FirstValue != null ? _FirstValue.GetHashCode() : 0) * 397) ^ (_SecondValue != null ? _SecondValue.GetHashCode() : 0);
			}
		}
	}

	//--------------------------------------------------------------------------------

}
