/*
 * Substitutes a trigger property for a token by joining the selector's value for each trigger
 * result with the current localization culture's list separator plus a space. For example,
 * triggers A and B with the separator "," give "A, B"; an empty list gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using LORRIRIA.Workflows.WorkFlowTriggers;

using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public class TriggersEmailSub : EmailSub
    {
        private Func<WorkFlowTrigger, string> _selector;

        public TriggersEmailSub(string name, string description, Func<WorkFlowTrigger, string> selector)
            : base(name, description)
        {
            _selector = selector;
        }

        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            return string.Join(
                    string.Format("{0} ", LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator),
                    results.Select(val => _selector(val.Trigger))
            );
        }
    }
}
