/*
 * Declares an internal class whose constructors and Touch method have empty bodies.
 */
using System.Runtime.CompilerServices;

namespace Initialization
{
	internal class Initializer
	{
		private static bool initialized;

		/// <summary>
		/// NoInlining keeps each call an actual call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Touch()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Initializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Initializer()
		{
		}
	}
}
