/*
 * Defines the Fh variant of the sterilization channel. It differs from the F0 and Fd variants only
 * in its title key and its Tref and Z values.
 */
namespace LORRIRIA.Reports.DSViewStates
{
	using System;

	using static VelleNix.Extensions;
	using VelleNix.Units;

	[Serializable]
	public class FhSterilizationSingleMathChannel : SterilizationSingleMathChannel
	{
		public FhSterilizationSingleMathChannel()
		{
		}

		protected FhSterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		override protected void SetTitle()
		{
			Title = "Title_FH";
		}

		/// <summary>
		/// Sets the same Tmin of 100 and trefSeconds of 60 as the F0 and Fd variants, with its own
		/// Tref of 170 and Z of 20.
		/// </summary>
		override protected void InitializeSterilizationValues()
		{
			Tmin = 100;
			Tref = 170;
			Z = 20;
			trefSeconds = 60;
		}
	}
}
