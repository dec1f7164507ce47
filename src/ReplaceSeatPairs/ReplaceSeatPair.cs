/*
 * Bundles a seat index with a seat to be replaced as one read-only value that compares, hashes and
 * prints by its two components. Both fields are set only in the constructor, so equality and hash
 * code stay fixed for the object's life unless the component objects themselves change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ReplaceSeatPairs
{
	internal sealed class ReplaceSeatPair<TSeatIndex, TToReplaceSeat>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public ReplaceSeatPair(TSeatIndex seatIndex, TToReplaceSeat toReplaceSeat)
		{
			this.seatIndexValue = seatIndex;
			this.toReplaceSeatValue = toReplaceSeat;
		}

		public TSeatIndex seatIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.seatIndexValue;
			}
		}

		public TToReplaceSeat toReplaceSeat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.toReplaceSeatValue;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			ReplaceSeatPair<TSeatIndex, TToReplaceSeat> other = value as ReplaceSeatPair<TSeatIndex, TToReplaceSeat>;
			return other != null && EqualityComparer<TSeatIndex>.Default.Equals(this.seatIndexValue, other.seatIndexValue) && EqualityComparer<TToReplaceSeat>.Default.Equals(this.toReplaceSeatValue, other.toReplaceSeatValue);
		}

		[DebuggerHidden]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			// Starts from a constant seed times the multiplier, adds the seat index hash,
			// multiplies again and adds the second hash. Because Equals uses the same default
			// comparers, equal pairs always get equal hashes, and a null reference component
			// contributes zero.
			return (unchecked(-1102141949 * -1521134295) + EqualityComparer<TSeatIndex>.Default.GetHashCode(this.seatIndexValue)) * -1521134295 + EqualityComparer<TToReplaceSeat>.Default.GetHashCode(this.toReplaceSeatValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override string ToString()
		{
			return string.Format(null, StringTable.StringTable.GetString(62), new object[]
			{
				(this.seatIndexValue != null) ? this.seatIndexValue.ToString() : null,
				(this.toReplaceSeatValue != null) ? this.toReplaceSeatValue.ToString() : null
			});
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TSeatIndex seatIndexValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TToReplaceSeat toReplaceSeatValue;
	}
}
