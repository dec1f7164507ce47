/*
 * Groups three values (a seat, the seat to be replaced and the seat to replace it with) into one
 * immutable object with value equality. Equals, GetHashCode and ToString each walk the three
 * components in the order the constructor stores them, so a triple can act as a composite key in
 * hashed collections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SeatReplacementTriples
{
	internal sealed class SeatReplacementTriple<TSeat, TToReplaceSeat, TReplaceWithSeat>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public SeatReplacementTriple(TSeat Seat, TToReplaceSeat ToReplaceSeat, TReplaceWithSeat ReplaceWithSeat)
		{
			this.seat = Seat;
			this.toReplaceSeat = ToReplaceSeat;
			this.replaceWithSeat = ReplaceWithSeat;
		}

		public TSeat Seat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.seat;
			}
		}

		public TToReplaceSeat ToReplaceSeat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.toReplaceSeat;
			}
		}

		public TReplaceWithSeat ReplaceWithSeat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.replaceWithSeat;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			SeatReplacementTriple<TSeat, TToReplaceSeat, TReplaceWithSeat> other = value as SeatReplacementTriple<TSeat, TToReplaceSeat, TReplaceWithSeat>;
			// All three components must match under their default comparers, and the && chain
			// stops at the first mismatch. A null argument or a different generic instantiation
			// already fails the as-cast.
			return other != null && EqualityComparer<TSeat>.Default.Equals(this.seat, other.seat) && EqualityComparer<TToReplaceSeat>.Default.Equals(this.toReplaceSeat, other.toReplaceSeat) && EqualityComparer<TReplaceWithSeat>.Default.Equals(this.replaceWithSeat, other.replaceWithSeat);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override int GetHashCode()
		{
			// The two-component fold is extended by one step: seed times multiplier, plus the seat
			// hash, times multiplier, plus the to-replace hash, times multiplier, plus the
			// replace-with hash. Because of this, swapping two components usually changes the
			// result.
			return ((unchecked(-320900836 * -1521134295) + EqualityComparer<TSeat>.Default.GetHashCode(this.seat)) * -1521134295 + EqualityComparer<TToReplaceSeat>.Default.GetHashCode(this.toReplaceSeat)) * -1521134295 + EqualityComparer<TReplaceWithSeat>.Default.GetHashCode(this.replaceWithSeat);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override string ToString()
		{
			return string.Format(null, StringTable.StringTable.GetString(278), new object[]
			{
				(this.seat != null) ? this.seat.ToString() : null,
				(this.toReplaceSeat != null) ? this.toReplaceSeat.ToString() : null,
				(this.replaceWithSeat != null) ? this.replaceWithSeat.ToString() : null
			});
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TSeat seat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TToReplaceSeat toReplaceSeat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TReplaceWithSeat replaceWithSeat;
	}
}
