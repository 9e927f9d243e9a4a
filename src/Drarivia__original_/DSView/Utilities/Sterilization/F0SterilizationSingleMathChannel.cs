/*
 * Defines the F0 variant of the sterilization channel. It differs from the Fd and Fh variants only
 * in its title key and its Tref and Z values; Tmin and trefSeconds are the same in all three.
 */
namespace LORRIRIA.Reports.DSViewStates
{
	using System;

	using static VelleNix.Extensions;
	using VelleNix.Units;

	[Serializable]
	public class F0SterilizationSingleMathChannel : SterilizationSingleMathChannel
	{
		public F0SterilizationSingleMathChannel()
		{
		}

		protected F0SterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		override protected void SetTitle()
		{
			Title = "Title_FZero";
		}

		override protected void InitializeSterilizationValues()
		{
			Tmin = 100;
			// Reference temperature used as given; the Fd and Fh variants use 250 and 170.
			Tref = 121.11111111111;
			Z = 10;
			trefSeconds = 60;
		}
	}
}
