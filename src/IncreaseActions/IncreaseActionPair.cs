/*
 * Holds an immutable pairing of an increase value and an action value and gives it value
 * semantics: two instances are equal when both components are equal under their types' default
 * comparers, the hash code mixes both components, and the text form fills a format string taken
 * from the string table. Both fields are set only in the constructor, so the instance can serve as
 * a dictionary key or set member.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace IncreaseActions
{
	internal sealed class IncreaseActionPair<TIncrease, TAction>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public IncreaseActionPair(TIncrease Increase, TAction Action)
		{
			this.increase = Increase;
			this.action = Action;
		}

		public TIncrease Increase
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.increase;
			}
		}

		public TAction Action
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.action;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			// The as-cast yields null for a null argument or any other type, including this class
			// with other type arguments, so those compare unequal instead of throwing.
			IncreaseActionPair<TIncrease, TAction> other = value as IncreaseActionPair<TIncrease, TAction>;
			return other != null && EqualityComparer<TIncrease>.Default.Equals(this.increase, other.increase) && EqualityComparer<TAction>.Default.Equals(this.action, other.action);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override int GetHashCode()
		{
			return (unchecked(-2084323958 * -1521134295) + EqualityComparer<TIncrease>.Default.GetHashCode(this.increase)) * -1521134295 + EqualityComparer<TAction>.Default.GetHashCode(this.action);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerHidden]
		public override string ToString()
		{
			return string.Format(null, StringTable.StringTable.GetString(402), new object[]
			{
				(this.increase != null) ? this.increase.ToString() : null,
				(this.action != null) ? this.action.ToString() : null
			});
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TIncrease increase;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TAction action;
	}
}
