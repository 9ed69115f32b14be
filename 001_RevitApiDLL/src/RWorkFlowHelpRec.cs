/*
 * Pairs an EWorkFlowElementType with an int array; Szerkelem tests whether the type is Member.
 */
using System.Runtime.CompilerServices;

namespace RevitApiDLL
{
	public struct RWorkFlowHelpRec
	{
		internal EWorkFlowElementType ElemTipus;
		internal int[] Indexek;

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal bool Szerkelem()
		{
			return ElemTipus == EWorkFlowElementType.Member;
		}
	}
}
