/*
 * Pairs a seat with an index as a read-only value object, with equality, hashing and display all
 * worked out from the two stored components through their default comparers and ToString.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SeatPairs
{
	internal sealed class SeatIndexPair<TSeat, TIndex>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public SeatIndexPair(TSeat Seat, TIndex Index)
		{
			this.seat = Seat;
			this.index = Index;
		}

		public TSeat Seat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.seat;
			}
		}

		public TIndex Index
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.index;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			SeatIndexPair<TSeat, TIndex> other = value as SeatIndexPair<TSeat, TIndex>;
			// The seat is compared first, and the index comparison is skipped once the seats
			// differ.
			return other != null && EqualityComparer<TSeat>.Default.Equals(this.seat, other.seat) && EqualityComparer<TIndex>.Default.Equals(this.index, other.index);
		}

		[DebuggerHidden]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			return (unchecked(307905845 * -1521134295) + EqualityComparer<TSeat>.Default.GetHashCode(this.seat)) * -1521134295 + EqualityComparer<TIndex>.Default.GetHashCode(this.index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override string ToString()
		{
			// Each component is turned into text here, so a null component becomes a null
			// argument, which string.Format writes as empty text. The null provider makes
			// formatting use the current culture.
			return string.Format(null, StringTable.StringTable.GetString(0), new object[]
			{
				(this.seat != null) ? this.seat.ToString() : null,
				(this.index != null) ? this.index.ToString() : null
			});
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TSeat seat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TIndex index;
	}
}
