/*
 * Provides named substitutions that turn trigger results into text. DevicesEmailSub uses a
 * selector to pick one string per distinct device across all the results.
 */
using VelleNix;
using static LORRIRIA.Extensions;
using LORRIRIA.Properties;
using LORRIRIA.Workflows.WorkFlowTriggers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public class DevicesEmailSub : EmailSub
    {
        /// <summary>
        /// Maps each device to the text used for it in the joined output.
        /// </summary>
        private Func<Device, string> _selector;

        public DevicesEmailSub(string name, string description, Func<Device, string> selector)
            : base(name, description)
        {
            _selector = selector;
        }

        /// <see cref="EmailSub.GetSub"/>
        public override string GetSub(IList<TriggerExecutionResult> results)
        {
            string listSeperator = string.Format(CultureInfo.CurrentUICulture, "{0} ", LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator);
            // Devices from all results are combined, and repeats are removed before mapping. For
            // example, results holding devices A, B and B give two selected strings joined by the
            // list separator and a space.
            return string.Join(listSeperator, results.SelectMany(a => a.Devices).Distinct().Select(d => _selector(d)));
        }
    }
    public abstract partial class EmailSub
    {
        private string _name;
        private string _description;
        /// <summary>
        /// Each subclass turns a list of trigger results into its substitution text.
        /// </summary>
        public abstract string GetSub(IList<TriggerExecutionResult> results);

        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            private set { _description = value; }
        }
    }
}
