/*
 * Defines a pasteurization variant of the sterilization single-input channel. It replaces only the
 * description, the title, the starting constants and the output unit.
 */
using VelleNix.Units;
using LORRIRIA.Properties;
using System;

namespace LORRIRIA.Reports.DSViewStates
{

    [Serializable]
    public class PasteurizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public PasteurizationSingleMathChannel()
        {
        }

        /// <summary>
        /// Deserialization constructor, which forwards to the base so inherited state is restored.
        /// </summary>
        protected PasteurizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get
            {
                return StatisticsRes.CalculatesPasteurizationUnits;
            }
        }

        protected override void SetTitle()
        {
            Title = StatisticsRes.PasteurizationName;
        }

        /// <summary>
        /// Initialization hook that sets Tmin to 50, Tref to 60, Z to 7 and trefSeconds to 60 in
        /// place of the base's values.
        /// </summary>
        protected override void InitializeSterilizationValues()
        {
            Tmin = 50;
            Tref = 60;
            Z = 7;
            trefSeconds = 60;
        }

        protected override Unit GetUnit()
        {
            return PasteurizationUnits.Instance;
        }
    }

}
