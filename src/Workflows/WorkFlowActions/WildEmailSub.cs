/*
 * Substitutes a value that ignores the trigger results. The selector runs on every GetSub call, so
 * tokens like #Time# reflect the moment of substitution.
 */
using System;
using System.Collections.Generic;

using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public class WildEmailSub : EmailSub
    {
        private Func<string> _selector;

        public WildEmailSub(string name, string description, Func<string> selector)
            : base(name, description)
        {
            _selector = selector;
        }

        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            return _selector();
        }
    }
}
