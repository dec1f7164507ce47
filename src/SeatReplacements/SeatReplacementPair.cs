/*
 * Stores a seat together with the seat that replaces it as an immutable value with component-wise
 * equality, hashing and formatting. Unlike the other pair types, the first component is read
 * through the GetSeat method rather than a property, while the second is exposed as a property.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SeatReplacements
{
	internal sealed class SeatReplacementPair<TSeat, TReplaceWithSeat>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public SeatReplacementPair(TSeat seat, TReplaceWithSeat replaceWithSeat)
		{
			this.seat = seat;
			this.replaceWithSeatValue = replaceWithSeat;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TSeat GetSeat()
		{
			return this.seat;
		}

		public TReplaceWithSeat replaceWithSeat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.replaceWithSeatValue;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			SeatReplacementPair<TSeat, TReplaceWithSeat> other = value as SeatReplacementPair<TSeat, TReplaceWithSeat>;
			// Null or an object of another type gives false. Otherwise the seat and the
			// replacement must both match under the default comparers, which treat two nulls as
			// equal.
			return other != null && EqualityComparer<TSeat>.Default.Equals(this.seat, other.seat) && EqualityComparer<TReplaceWithSeat>.Default.Equals(this.replaceWithSeatValue, other.replaceWithSeatValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override int GetHashCode()
		{
			return (unchecked(-1663377172 * -1521134295) + EqualityComparer<TSeat>.Default.GetHashCode(this.seat)) * -1521134295 + EqualityComparer<TReplaceWithSeat>.Default.GetHashCode(this.replaceWithSeatValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override string ToString()
		{
			// The string table entry at this index supplies the format, with the seat and the
			// replacement passed as the first and second format arguments.
			return string.Format(null, StringTable.StringTable.GetString(150), new object[]
			{
				(this.seat != null) ? this.seat.ToString() : null,
				(this.replaceWithSeatValue != null) ? this.replaceWithSeatValue.ToString() : null
			});
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TSeat seat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TReplaceWithSeat replaceWithSeatValue;
	}
}
