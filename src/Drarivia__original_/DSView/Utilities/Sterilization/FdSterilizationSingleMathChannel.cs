/*
 * Defines the Fd variant of the sterilization channel. It differs from the F0 and Fh variants only
 * in its title key and its Tref and Z values.
 */
namespace LORRIRIA.Reports.DSViewStates
{
	using System;

	using static VelleNix.Extensions;
	using VelleNix.Units;

	[Serializable]
	public class FdSterilizationSingleMathChannel : SterilizationSingleMathChannel
	{
		public FdSterilizationSingleMathChannel()
		{
		}

		protected FdSterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		override protected void SetTitle()
		{
			Title = "Title_FDelta";
		}

		override protected void InitializeSterilizationValues()
		{
			Tmin = 100;
			Tref = 250;
			// The only non-integer Z among the three shown variants; F0 uses 10 and Fh uses 20.
			Z = 46.4;
			trefSeconds = 60;
		}
	}
}
