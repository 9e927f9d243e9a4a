/*
 * Makes the base sterilization channel an instantaneous A-0 channel by overriding its two hooks:
 * one sets the title and one sets the constants Tmin 65, Tref 80, Z 10 and trefSeconds 600. The
 * protected constructor lets saved instances be restored through the base.
 */
using System;
using System.Xml.Serialization;
using VelleNix;
using System.Windows.Controls;

namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class A0SterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public A0SterilizationSingleMathChannel()
        {
        }

        protected A0SterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        protected override void SetTitle()
        {
            this.Title = "Instantaneous A-0";
        }

        protected override void InitializeSterilizationValues()
        {
            // Set common parameters for A0
            // Set the Reference parameters.
            this.Tmin = 65;
            this.Tref = 80;
            this.Z = 10;
            trefSeconds = 600;
        }
    }
}
